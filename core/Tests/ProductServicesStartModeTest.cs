/*
 * Warns when any collected product service has a StartMode other than "Auto", naming each with its
 * mode; an empty service list gives FailedToRun. It reads the same VideoOSServices section as
 * ProductServicesRunningTest, but its result is Warning rather than Failed.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Every service of the product starts with Windows; one that does not is a warning.
    /// </summary>
    public class ProductServicesStartModeTest : DiagnosticsTestBase
    {
        public ProductServicesStartModeTest() : base("Product services start automatically")
        {
        }

        protected override TestStatus Check(SystemConfiguration configuration, out string message)
        {
            List<VideoOSService> services = configuration.VideoOSServices.VideoOSServicesInformation;
            if (services.Count == 0)
            {
                message = "No service of the product was found.";
                return TestStatus.FailedToRun;
            }
            // Exact text match: a mode such as "Manual" or "Disabled", or "auto" in another case,
            // is reported.
            List<VideoOSService> notAutomatic = services.Where(service => service.StartMode != "Auto").ToList();
            if (notAutomatic.Count > 0)
            {
                message = "Not started automatically: " + string.Join(", ", notAutomatic.Select(service => service.Name + " (" + service.StartMode + ")"));
                return TestStatus.Warning;
            }
            // Reached only with a non-empty list in which every StartMode is exactly "Auto".
            message = "All services of the product start automatically.";
            return TestStatus.Passed;
        }
    }
}
