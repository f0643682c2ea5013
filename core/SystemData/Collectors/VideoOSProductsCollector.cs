using System.Linq;
using Microsoft.Win32;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The product components installed here (ProductDetails) and the licence the product keeps
    /// in its registry key.
    /// </summary>
    internal static class VideoOSProductsCollector
    {
        #region Private Fields

        /// <summary>
        /// The product's registry key, whose subkeys hold the components' settings.
        /// </summary>
        private static readonly string ProductKey = @"SOFTWARE\" + ResourceList.VideoOS;

        #endregion Private Fields

        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var products = new VideoOSProducts { License = ReadLicense() ?? ResourceList.NotAvailable };

            ProductDetails.LoadInstalledProducts();
            foreach (ProductInstallProperties product in ProductDetails.InstallProperties.OrderBy(p => p.DisplayName))
            {
                products.VideoOSProductsInformation.Add(new VideoOSProduct
                {
                    Name = product.DisplayName,
                    Version = product.Version.ToString(),
                    // As VideoOSVersion names the releases: version 23.2 is release 2023 R2.
                    Release = string.Format("{0} R{1}", 2000 + product.Version.Major, product.Version.Minor)
                });
            }

            configuration.VideoOSProducts = products;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The License value of the product's key or of the first of its subkeys that has one.
        /// </summary>
        private static string ReadLicense()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey productKey = baseKey.OpenSubKey(ProductKey))
            {
                if (productKey == null)
                {
                    return null;
                }
                if (productKey.GetValue("License") is string license)
                {
                    return license;
                }
                foreach (string name in productKey.GetSubKeyNames())
                {
                    using (RegistryKey component = productKey.OpenSubKey(name))
                    {
                        if (component?.GetValue("License") is string componentLicense)
                        {
                            return componentLicense;
                        }
                    }
                }
                return null;
            }
        }

        #endregion Private Methods
    }
}
