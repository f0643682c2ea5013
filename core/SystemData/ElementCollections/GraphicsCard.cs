using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// GraphicsCardInformation holds the values as read, by name. Ram is a number of bytes.
    /// </summary>
    public class GraphicsCard
    {
        [XmlIgnore]
        public Dictionary<string, string> GraphicsCardInformation { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// GraphicsCardInformation as a saved report holds it.
        /// </summary>
        [XmlArray("GraphicsCardInformation")]
        public XmlEntry[] SavedGraphicsCardInformation
        {
            get { return XmlEntry.FromDictionary(GraphicsCardInformation); }
            set { GraphicsCardInformation = XmlEntry.ToDictionary(value); }
        }

        public string Name { get; set; }
        public string Ram { get; set; }
        public string DriverVersion { get; set; }
        public string VideoProcessor { get; set; }
        public string VideoModeDescription { get; set; }
    }
}
