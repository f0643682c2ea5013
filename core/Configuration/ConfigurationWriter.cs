using System;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Configuration
{
    /// <summary>
    /// Saves reports in the format ConfigurationReader opens.
    /// </summary>
    public static class ConfigurationWriter
    {
        /// <summary>
        /// Saves a site's system information as a .mclog file; path is the file written.
        /// </summary>
        public static bool SaveConfiguration(SystemConfiguration configuration, Site site, out string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves an upgrade check as a .mpclog file; path is the file written.
        /// </summary>
        public static bool SavePrerequisites(SystemConfiguration configuration, out string path)
        {
            throw new NotImplementedException();
        }
    }
}
