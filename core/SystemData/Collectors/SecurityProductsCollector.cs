using System;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The antivirus, antispyware and firewall products that Windows Security Center knows (WMI
    /// root\SecurityCenter2, which Windows Server does not have).
    /// </summary>
    internal static class SecurityProductsCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var products = new SecurityProducts();
            foreach (string wmiClass in new[] { "AntiVirusProduct", "AntiSpywareProduct", "FirewallProduct" })
            {
                foreach (ManagementBaseObject product in WmiReader.Get(@"root\SecurityCenter2", "SELECT displayName, productState FROM " + wmiClass))
                {
                    // productState: bits 12-15 are 1 when the product is on, bits 4-7 are 0 when
                    // its definitions are up to date.
                    uint state = Convert.ToUInt32(product["productState"]);
                    products.SecurityProductList.Add(new SecurityProduct
                    {
                        Name = WmiReader.Text(product, "displayName"),
                        Enabled = ((state >> 12) & 0xF) == 1 ? SecurityProduct.EnabledText : "Disabled",
                        UpToDate = ((state >> 4) & 0xF) == 0 ? SecurityProduct.UpToDateText : "Out of date"
                    });
                }
            }
            configuration.SecurityProducts = products;
        }

        #endregion Public Methods
    }
}
