/*
 * Fails the site when any collected product service has a Status other than the exact text
 * "Running", and lists each such service with its status. An empty service list gives FailedToRun
 * instead, since there is nothing to judge.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Every service of the product runs; one that does not fails the test.
    /// </summary>
    public class ProductServicesRunningTest : DiagnosticsTestBase
    {
        public ProductServicesRunningTest() : base("Product services are running")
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
            // Exact, case-sensitive comparison: a status such as "Stopped", or "running" in lower
            // case, counts as not running.
            List<VideoOSService> notRunning = services.Where(service => service.Status != "Running").ToList();
            if (notRunning.Count > 0)
            {
                // Example: two stopped services A and B give "Not running: A (Stopped), B
                // (Stopped)".
                message = "Not running: " + string.Join(", ", notRunning.Select(service => service.Name + " (" + service.Status + ")"));
                return TestStatus.Failed;
            }
            message = string.Format("All {0} services of the product are running.", services.Count);
            return TestStatus.Passed;
        }
    }
}
