using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// The ports the installed server components are configured to use, read from the .config
    /// files in each component's folder under IOResources.ProductInstallPath. A component whose
    /// folder is missing is not installed here. A port is an element whose name ends in "port"
    /// with a number as its text, an attribute so named with a number as its value, or an entry
    /// whose key so ends and whose value is a number.
    /// </summary>
    internal static class ComponentPorts
    {
        #region Public Methods

        /// <summary>
        /// The component's folder, where its program and configuration files are.
        /// </summary>
        public static string GetFolder(VideoOSProcess component)
        {
            return Path.Combine(IOResources.ProductInstallPath, component.GetDescription());
        }

        /// <summary>
        /// One row per component and port, with neither availability nor holder filled in.
        /// </summary>
        public static List<VideoOSPort> Read()
        {
            List<VideoOSPort> ports = new List<VideoOSPort>();
            foreach (VideoOSProcess component in Enum.GetValues(typeof(VideoOSProcess)).Cast<VideoOSProcess>())
            {
                string folder = GetFolder(component);
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                foreach (string file in Directory.GetFiles(folder, "*.config"))
                {
                    foreach (int port in ReadPorts(XDocument.Load(file)))
                    {
                        if (!ports.Any(p => p.Process == component && p.Port == port))
                        {
                            ports.Add(new VideoOSPort { Port = port, Process = component });
                        }
                    }
                }
            }
            return ports;
        }

        #endregion Public Methods

        #region Private Methods

        private static IEnumerable<int> ReadPorts(XDocument document)
        {
            foreach (XElement element in document.Descendants())
            {
                if (!element.HasElements && IsPortName(element.Name.LocalName) && TryParsePort(element.Value, out int port))
                {
                    yield return port;
                }

                foreach (XAttribute attribute in element.Attributes())
                {
                    if (IsPortName(attribute.Name.LocalName) && TryParsePort(attribute.Value, out port))
                    {
                        yield return port;
                    }
                }

                if (IsPortName((string)element.Attribute("key") ?? string.Empty) && TryParsePort((string)element.Attribute("value"), out port))
                {
                    yield return port;
                }
            }
        }

        private static bool IsPortName(string name)
        {
            return name.EndsWith("port", StringComparison.OrdinalIgnoreCase);
        }

        private static bool TryParsePort(string text, out int port)
        {
            return int.TryParse(text?.Trim(), out port) && port > 0 && port <= 65535;
        }

        #endregion Private Methods
    }
}
