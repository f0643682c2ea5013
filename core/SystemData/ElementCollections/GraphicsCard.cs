using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// GraphicsCardInformation holds the values as read, by name. Ram is a number of bytes.
    /// </summary>
    public class GraphicsCard
    {
        public Dictionary<string, string> GraphicsCardInformation { get; set; } = new Dictionary<string, string>();
        public string Name { get; set; }
        public string Ram { get; set; }
        public string DriverVersion { get; set; }
        public string VideoProcessor { get; set; }
        public string VideoModeDescription { get; set; }
    }
}
