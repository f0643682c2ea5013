using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The web server's application pools and the identity each runs as, from the web server's
    /// configuration file. A machine without the web server has none.
    /// </summary>
    internal static class ApplicationPoolsCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var pools = new ApplicationPools();
            string configFile = Path.Combine(Environment.SystemDirectory, "inetsrv", "config", "applicationHost.config");
            if (File.Exists(configFile))
            {
                XElement section = XDocument.Load(configFile).Root?.Element("system.applicationHost")?.Element("applicationPools");
                // A pool that names no identity has the defaults' one, and with none there
                // ApplicationPoolIdentity.
                XElement defaults = section?.Element("applicationPoolDefaults")?.Element("processModel");
                foreach (XElement pool in section?.Elements("add") ?? Enumerable.Empty<XElement>())
                {
                    XElement processModel = pool.Element("processModel");
                    string identity = (string)processModel?.Attribute("identityType") ?? (string)defaults?.Attribute("identityType") ?? "ApplicationPoolIdentity";
                    pools.ApplicationPoolsInformation.Add(new ApplicationPool
                    {
                        Name = (string)pool.Attribute("name"),
                        Identity = identity == "SpecificUser" ? (string)processModel?.Attribute("userName") ?? identity : identity
                    });
                }
            }
            configuration.ApplicationPools = pools;
        }

        #endregion Public Methods
    }
}
