using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    /// <summary>
    /// Saves a value to an XML file and reads it back. Characters that XML forbids, such as the
    /// control characters a debug message may hold, are written as character references and read
    /// back as they were.
    /// </summary>
    public static class XmlHelper
    {
        public static void Serialize<T>(T value, string path)
        {
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, CheckCharacters = false }))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }

        public static T Deserialize<T>(string path)
        {
            using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { CheckCharacters = false }))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
