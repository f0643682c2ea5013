using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// OperatingSystemInformation holds the values as read, by name; the report shows a row for
    /// each name present, with the value of the matching property.
    /// </summary>
    public class OperatingSystem
    {
        public Dictionary<string, string> OperatingSystemInformation { get; set; } = new Dictionary<string, string>();
        public string Name { get; set; }
        public string Architecture { get; set; }
        public string Language { get; set; }
        public string TotalMemorySize { get; set; }
        public string FreeMemorySize { get; set; }
        public string UsedMemorySize { get; set; }
        public string OSLocalization { get; set; }
    }
}
