using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The Visual C++ runtimes from the uninstall list and the .NET Framework versions from the
    /// registry's setup key.
    /// </summary>
    internal static class MicrosoftProductsCollector
    {
        #region Private Fields

        private const string DotNetKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";

        #endregion Private Fields

        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var products = new MicrosoftProducts();

            foreach (UninstallEntry entry in UninstallList.Read().Where(e => e.DisplayName.StartsWith("Microsoft Visual C++") && e.DisplayName.Contains("Redistributable")).OrderBy(e => e.DisplayName))
            {
                // The name often ends with the version, which is shown beside it anyway.
                products.VCPlusPlus.Add(new MicrosoftProduct { Name = Regex.Replace(entry.DisplayName, @"\s+-\s+[\d.]+$", string.Empty), Version = entry.DisplayVersion });
            }

            // The key has one subkey per version (v3.5, v4, ...); v4 keeps its versions in Client and
            // Full. A subkey without a Version value is no installed version.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey ndp = baseKey.OpenSubKey(DotNetKey))
            {
                foreach (string versionName in ndp?.GetSubKeyNames().Where(name => name.StartsWith("v")) ?? Enumerable.Empty<string>())
                {
                    using (RegistryKey versionKey = ndp.OpenSubKey(versionName))
                    {
                        AddDotNet(products, versionKey, ".NET Framework " + versionName);
                        foreach (string profile in versionKey.GetSubKeyNames())
                        {
                            using (RegistryKey profileKey = versionKey.OpenSubKey(profile))
                            {
                                AddDotNet(products, profileKey, ".NET Framework " + versionName + " " + profile);
                            }
                        }
                    }
                }
            }

            configuration.MicrosoftProducts = products;
        }

        #endregion Public Methods

        #region Private Methods

        private static void AddDotNet(MicrosoftProducts products, RegistryKey key, string name)
        {
            if (key?.GetValue("Version") is string version)
            {
                products.DotNet.Add(new MicrosoftProduct { Name = name, Version = version });
            }
        }

        #endregion Private Methods
    }
}
