using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    /// <summary>
    /// One value of a section as a saved report holds it, for the sections whose values the XML
    /// serializer cannot write itself (dictionaries and keyed items). Name is the label of a
    /// hardware item; a dictionary entry has none.
    /// </summary>
    public class XmlEntry
    {
        #region Properties

        public string Key { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        #endregion Properties

        #region Static Methods

        public static XmlEntry[] FromDictionary(Dictionary<string, string> dictionary)
        {
            return dictionary.Select(item => new XmlEntry { Key = item.Key, Value = item.Value }).ToArray();
        }

        public static Dictionary<string, string> ToDictionary(XmlEntry[] entries)
        {
            return entries.ToDictionary(entry => entry.Key, entry => entry.Value);
        }

        #endregion Static Methods
    }
}
