/*
 * One application pool, with its name and identity held as text.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class ApplicationPool
    {
        public string Name { get; set; }
        public string Identity { get; set; }
    }
}
