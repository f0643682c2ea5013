using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// DomainInformation holds the values as read, by name.
    /// </summary>
    public class Domain
    {
        [XmlIgnore]
        public Dictionary<string, string> DomainInformation { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// DomainInformation as a saved report holds it.
        /// </summary>
        [XmlArray("DomainInformation")]
        public XmlEntry[] SavedDomainInformation
        {
            get { return XmlEntry.FromDictionary(DomainInformation); }
            set { DomainInformation = XmlEntry.ToDictionary(value); }
        }

        public string Name { get; set; }
        public string CurrentUser { get; set; }
        public string MachineName { get; set; }
        public string Role { get; set; }
    }
}
