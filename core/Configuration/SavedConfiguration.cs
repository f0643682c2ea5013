using System.Xml.Serialization;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Configuration
{
    /// <summary>
    /// A saved report (.mclog or .mpclog) as one XML document: the site and its whole system
    /// configuration, with every section and every test result.
    /// </summary>
    public class SavedConfiguration
    {
        #region Properties

        /// <summary>
        /// The serializer ConfigurationWriter and ConfigurationReader share, so both use one format.
        /// </summary>
        internal static XmlSerializer Serializer { get; } = new XmlSerializer(typeof(SavedConfiguration));

        public Site Site { get; set; }
        public SystemConfiguration SystemConfiguration { get; set; }

        #endregion Properties
    }
}
