/*
 * Compares the Version of every collected product component. More than one distinct value is a
 * Warning that lists each component with its version, and a single value passes. An empty list
 * gives FailedToRun.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// The installed product components are all of one version; mixed versions are a warning.
    /// </summary>
    public class ProductVersionsTest : DiagnosticsTestBase
    {
        public ProductVersionsTest() : base("Product components have one version")
        {
        }

        protected override TestStatus Check(SystemConfiguration configuration, out string message)
        {
            List<VideoOSProduct> products = configuration.VideoOSProducts.VideoOSProductsInformation;
            if (products.Count == 0)
            {
                message = "No component of the product was found.";
                return TestStatus.FailedToRun;
            }
            // Distinct compares versions by their own equality; three components at A, A and B
            // give a count of 2 and a warning.
            if (products.Select(product => product.Version).Distinct().Count() > 1)
            {
                message = "Versions differ: " + string.Join(", ", products.Select(product => product.Name + " " + product.Version));
                return TestStatus.Warning;
            }
            // products[0] exists because an empty list returned above, and every version equals
            // this one here.
            message = "All components are version " + products[0].Version + ".";
            return TestStatus.Passed;
        }
    }
}
