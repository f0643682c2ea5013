using System;
using System.Collections.Generic;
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

        public static KeyValuePair<Site, SystemConfiguration> OpenConfiguration(string path)
        {
            throw new NotImplementedException();
        }
    }
}
