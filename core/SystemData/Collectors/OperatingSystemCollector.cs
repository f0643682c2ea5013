/*
 * Reads the first Win32_OperatingSystem object and fills an OperatingSystem in two ways. The
 * OperatingSystemInformation dictionary takes the raw WMI texts plus a computed used memory, and
 * the named fields take readable forms. Memory counts are turned from kilobytes into bytes before
 * ValueManager formats them, and language codes are named by CultureName. If WMI returns no
 * object, an empty OperatingSystem is stored.
 */
using System;
using System.Globalization;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The operating system and its memory, from WMI's Win32_OperatingSystem.
    /// </summary>
    internal static class OperatingSystemCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var operatingSystem = new ElementCollections.OperatingSystem();
            foreach (ManagementBaseObject item in WmiReader.Get(@"root\cimv2", "SELECT Caption, OSArchitecture, OSLanguage, TotalVisibleMemorySize, FreePhysicalMemory, Locale FROM Win32_OperatingSystem"))
            {
                // The memory sizes are in kilobytes.
                double total = Convert.ToDouble(item["TotalVisibleMemorySize"]) * 1024;
                // Free is scaled like total, so both are in bytes, as the readable-unit strings
                // below expect.
                double free = Convert.ToDouble(item["FreePhysicalMemory"]) * 1024;
                string locale = WmiReader.Text(item, "Locale");

                var information = operatingSystem.OperatingSystemInformation;
                information["Caption"] = WmiReader.Text(item, "Caption");
                information["OSArchitecture"] = WmiReader.Text(item, "OSArchitecture");
                information["OSLanguage"] = WmiReader.Text(item, "OSLanguage");
                information["TotalVisibleMemorySize"] = WmiReader.Text(item, "TotalVisibleMemorySize");
                information["FreePhysicalMemory"] = WmiReader.Text(item, "FreePhysicalMemory");
                // MemoryUsed stays in kilobytes. For a total of 8000000 and a free of 3000000, the
                // byte values are divided by 1024 again, giving "5000000".
                information["MemoryUsed"] = ((total - free) / 1024).ToString(CultureInfo.InvariantCulture);
                // Spelled as the report reads it.
                information["OSLoalization"] = locale;

                operatingSystem.Name = information["Caption"];
                operatingSystem.Architecture = information["OSArchitecture"];
                // OSLanguage is a decimal code, unlike Locale.
                operatingSystem.Language = CultureName(Convert.ToInt32(item["OSLanguage"]));
                operatingSystem.TotalMemorySize = ValueManager.ConvertToReadableUnitString(total);
                operatingSystem.FreeMemorySize = ValueManager.ConvertToReadableUnitString(free);
                operatingSystem.UsedMemorySize = ValueManager.ConvertToReadableUnitString(total - free);
                // Locale is the hexadecimal language code, such as 0409.
                operatingSystem.OSLocalization = locale.Length == 0 ? ResourceList.NotAvailable : CultureName(int.Parse(locale, NumberStyles.HexNumber));
                // Only the first object is used.
                break;
            }
            configuration.OperatingSystem = operatingSystem;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The name of a Windows language code, such as "English (United States)" for 1033.
        /// </summary>
        private static string CultureName(int languageCode)
        {
            try
            {
                // For 1033 this is the culture's display name.
                return CultureInfo.GetCultureInfo(languageCode).DisplayName;
            }
            catch (CultureNotFoundException)
            {
                // For a code that .NET has no culture for, the number itself, in decimal, is
                // returned instead of throwing.
                return languageCode.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion Private Methods
    }
}
