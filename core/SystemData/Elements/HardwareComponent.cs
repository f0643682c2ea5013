using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    /// <summary>
    /// The values of one piece of hardware, in the order shown. Each key pairs the name the value
    /// is read by with the label it is shown with.
    /// </summary>
    public class HardwareComponent
    {
        [XmlIgnore]
        public List<KeyValuePair<Tuple<string, string>, string>> Items { get; set; } = new List<KeyValuePair<Tuple<string, string>, string>>();

        /// <summary>
        /// Items as a saved report holds them: Key is the name a value is read by, Name its label.
        /// </summary>
        [XmlArray("Items")]
        public XmlEntry[] SavedItems
        {
            get { return Items.Select(item => new XmlEntry { Key = item.Key.Item1, Name = item.Key.Item2, Value = item.Value }).ToArray(); }
            set { Items = value.Select(entry => new KeyValuePair<Tuple<string, string>, string>(Tuple.Create(entry.Key, entry.Name), entry.Value)).ToList(); }
        }
    }
}
