using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// OperatingSystemInformation holds the values as read, by name; the report shows a row for
    /// each name present, with the value of the matching property.
    /// </summary>
    public class OperatingSystem
    {
        [XmlIgnore]
        public Dictionary<string, string> OperatingSystemInformation { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// OperatingSystemInformation as a saved report holds it.
        /// </summary>
        [XmlArray("OperatingSystemInformation")]
        public XmlEntry[] SavedOperatingSystemInformation
        {
            get { return XmlEntry.FromDictionary(OperatingSystemInformation); }
            set { OperatingSystemInformation = XmlEntry.ToDictionary(value); }
        }

        public string Name { get; set; }
        public string Architecture { get; set; }
        public string Language { get; set; }
        public string TotalMemorySize { get; set; }
        public string FreeMemorySize { get; set; }
        public string UsedMemorySize { get; set; }
        public string OSLocalization { get; set; }
    }
}
