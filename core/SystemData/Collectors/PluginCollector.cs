/*
 * Keeps the uninstall list's entries whose InstallLocation begins, ignoring case, with the plug-in
 * folder under IOResources.ProductInstallPath. These are sorted by display name and each is mapped
 * to an MIPPlugin. An install date that UninstallList.ParseInstallDate cannot read becomes
 * DateTime.MinValue, since the field holds a date rather than text.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The installed plug-ins: the uninstall list's programs installed under the product's
    /// plug-in folder.
    /// </summary>
    internal static class PluginCollector
    {
        #region Private Fields

        /// <summary>
        /// Built once, when the class is first used.
        /// </summary>
        private static readonly string PluginFolder = Path.Combine(IOResources.ProductInstallPath, "MIPPlugins");

        #endregion Private Fields

        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            // Entries without an InstallLocation are skipped before the prefix test is made.
            configuration.MIPPluginCollection = UninstallList.Read()
                .Where(entry => entry.InstallLocation != null && entry.InstallLocation.StartsWith(PluginFolder, StringComparison.OrdinalIgnoreCase))
                .OrderBy(entry => entry.DisplayName)
                .Select(entry => new MIPPlugin
                {
                    Name = entry.DisplayName,
                    Version = entry.DisplayVersion,
                    InstallDate = UninstallList.ParseInstallDate(entry.InstallDate) ?? DateTime.MinValue
                })
                .ToList();
        }

        #endregion Public Methods
    }
}
