using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// A port a product component needs, the process holding it now, and whether it is available
    /// to the component.
    /// </summary>
    public class VideoOSPort
    {
        public int Port { get; set; }
        public VideoOSProcess Process { get; set; }
        public string CurrentProcess { get; set; }
        public bool Available { get; set; }
    }
}
