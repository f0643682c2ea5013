/*
 * One Visual C++ or .NET runtime, by name and version.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class MicrosoftProduct
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }
}
