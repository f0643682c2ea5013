using System.Collections.Generic;
using System.IO;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Configuration
{
    /// <summary>
    /// Opens saved reports: a site's system information (.mclog) or an upgrade check (.mpclog).
    /// </summary>
    public static class ConfigurationReader
    {
        /// <summary>
        /// The last report opened, where the next open dialog starts.
        /// </summary>
        public static string LastOpenLocation { get; set; }

        /// <summary>
        /// Both kinds hold the same format. A file that is not a report throws (the serializer's
        /// InvalidOperationException) before the caller replaces the loaded data.
        /// </summary>
        public static KeyValuePair<Site, SystemConfiguration> OpenConfiguration(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                var savedConfiguration = (SavedConfiguration)SavedConfiguration.Serializer.Deserialize(stream);
                return new KeyValuePair<Site, SystemConfiguration>(savedConfiguration.Site, savedConfiguration.SystemConfiguration);
            }
        }
    }
}
