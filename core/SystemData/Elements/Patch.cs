/*
 * One patch, together with the product it belongs to. Its InstallDate is kept as text.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class Patch
    {
        public string ProductName { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string InstallDate { get; set; }
    }
}
