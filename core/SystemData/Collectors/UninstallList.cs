/*
 * Reads the HKLM uninstall entries from the 64-bit registry view first and then the 32-bit view,
 * into one list in that order. An entry is kept only when it has a DisplayName and no earlier
 * entry has the same name and version. So a program listed in both views appears once, taken from
 * the 64-bit view. ParseInstallDate turns an entry's InstallDate text into a date when it can.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The Windows uninstall list of this machine, both registry views, each entry once.
    /// </summary>
    internal static class UninstallList
    {
        #region Private Fields

        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        #endregion Private Fields

        #region Public Methods

        public static List<UninstallEntry> Read()
        {
            var entries = new List<UninstallEntry>();
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey uninstall = baseKey.OpenSubKey(UninstallKey))
                {
                    // A view that lacks the uninstall key adds nothing.
                    if (uninstall == null)
                    {
                        continue;
                    }
                    foreach (string subKeyName in uninstall.GetSubKeyNames())
                    {
                        // A subkey that cannot be opened gives null. The ?. reads then leave every
                        // value null, and the entry is dropped because it has no name.
                        using (RegistryKey key = uninstall.OpenSubKey(subKeyName))
                        {
                            var entry = new UninstallEntry
                            {
                                DisplayName = key?.GetValue("DisplayName") as string,
                                DisplayVersion = key?.GetValue("DisplayVersion") as string,
                                ParentDisplayName = key?.GetValue("ParentDisplayName") as string,
                                InstallDate = key?.GetValue("InstallDate") as string,
                                InstallLocation = key?.GetValue("InstallLocation") as string
                            };
                            // On a 32-bit Windows both views are the same list.
                            if (entry.DisplayName != null && !entries.Any(e => e.DisplayName == entry.DisplayName && e.DisplayVersion == entry.DisplayVersion))
                            {
                                // Each new entry is compared with every kept one, so n entries
                                // take up to n squared comparisons.
                                entries.Add(entry);
                            }
                        }
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// An entry's install date, or null when it gives none that can be read.
        /// </summary>
        public static DateTime? ParseInstallDate(string installDate)
        {
            DateTime date;
            // Only exactly eight digits forming a real date parse. Null, empty text, text with
            // separators or an impossible month such as 13 all give null.
            return DateTime.TryParseExact(installDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
        }

        #endregion Public Methods
    }
}
