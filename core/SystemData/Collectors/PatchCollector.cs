/*
 * Filters the uninstall list to the entries whose ParentDisplayName is one of
 * ProductDetails.InstalledProducts. These are sorted by parent name and then by their own name,
 * and each is mapped to a Patch. The install date becomes a short date when
 * UninstallList.ParseInstallDate can read it, and otherwise stays as the raw text, so an
 * unreadable date still appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The patches of the installed product components: the uninstall list's updates whose
    /// parent is one of the components.
    /// </summary>
    internal static class PatchCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            // The product list is fetched once, and names are matched exactly and case-sensitively
            // through List.Contains.
            List<string> products = ProductDetails.InstalledProducts;
            configuration.PatchCollection = UninstallList.Read()
                .Where(entry => entry.ParentDisplayName != null && products.Contains(entry.ParentDisplayName))
                .OrderBy(entry => entry.ParentDisplayName).ThenBy(entry => entry.DisplayName)
                .Select(entry => new Patch
                {
                    ProductName = entry.ParentDisplayName,
                    Name = entry.DisplayName,
                    Version = entry.DisplayVersion,
                    InstallDate = UninstallList.ParseInstallDate(entry.InstallDate)?.ToShortDateString() ?? entry.InstallDate
                })
                .ToList();
        }

        #endregion Public Methods
    }
}
