/*
 * Warns about each security product that is switched on but not up to date. Both states are judged
 * by comparing the product's text fields with SecurityProduct.EnabledText and UpToDateText. An
 * empty list gives FailedToRun.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Each security product that is on is up to date; one that is not is a warning.
    /// </summary>
    public class SecurityProductsTest : DiagnosticsTestBase
    {
        public SecurityProductsTest() : base("Security products are up to date")
        {
        }

        protected override TestStatus Check(SystemConfiguration configuration, out string message)
        {
            List<SecurityProduct> products = configuration.SecurityProducts.SecurityProductList;
            if (products.Count == 0)
            {
                message = "No security product was found.";
                return TestStatus.FailedToRun;
            }
            // A product whose Enabled is anything but EnabledText is ignored, whatever its
            // UpToDate value, so a list in which every product is off passes.
            List<SecurityProduct> outOfDate = products.Where(product => product.Enabled == SecurityProduct.EnabledText && product.UpToDate != SecurityProduct.UpToDateText).ToList();
            if (outOfDate.Count > 0)
            {
                message = "Out of date: " + string.Join(", ", outOfDate.Select(product => product.Name));
                return TestStatus.Warning;
            }
            message = "The security products that are on are up to date.";
            return TestStatus.Passed;
        }
    }
}
