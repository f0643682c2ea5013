using System.Xml.Serialization;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// A test and its result. ResultData holds what a test found beyond its message.
    /// </summary>
    // A saved report writes the tests through this class: every subclass and every ResultData
    // type needs its XmlInclude here.
    [XmlInclude(typeof(AvailablePortsTest))]
    [XmlInclude(typeof(AvailablePortsResults))]
    [XmlInclude(typeof(InstalledVersionTest))]
    [XmlInclude(typeof(ServiceAccountTest))]
    public class TestBase
    {
        public string Name { get; set; }
        public TestType TestType { get; set; }
        public TestStatus Result { get; set; }
        public string ResultMessage { get; set; }
        public object ResultData { get; set; }
    }
}
