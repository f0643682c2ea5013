/*
 * Checks that each port the product's services use is covered by an enabled firewall rule of the
 * same protocol. Check reads the Ports and FirewallElements sections. An empty port list or an
 * unread firewall state gives FailedToRun, and a firewall that is off passes at once. Otherwise
 * Allows matches each port against every rule.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Each port the product's services listen on has an enabled firewall rule that lets it in,
    /// when the firewall is on. A port without one is a warning.
    /// </summary>
    public class FirewallPortsTest : DiagnosticsTestBase
    {
        public FirewallPortsTest() : base("Firewall lets in the product's ports")
        {
        }

        protected override TestStatus Check(SystemConfiguration configuration, out string message)
        {
            List<ServicePort> ports = configuration.Ports.PortsInformation;
            string enabled = configuration.FirewallElements.Enabled;
            if (ports.Count == 0 || enabled == null)
            {
                message = ports.Count == 0 ? "No port of the product's services was found." : "The firewall's state was not read.";
                return TestStatus.FailedToRun;
            }
            // Exact match with "False"; any other text, "True" or "false" alike, goes on to the
            // rules.
            if (enabled == bool.FalseString)
            {
                message = "The firewall is off.";
                return TestStatus.Passed;
            }
            // An empty rule list leaves every port closed.
            List<ServicePort> closed = ports.Where(port => !configuration.FirewallElements.FirewallPortsList.Any(rule => Allows(rule, port))).ToList();
            if (closed.Count > 0)
            {
                message = "No enabled rule lets in: " + string.Join(", ", closed.Select(port => port.Service + " " + port.Number + "/" + port.Protocol));
                return TestStatus.Warning;
            }
            message = string.Format("All {0} ports of the product's services have a rule.", ports.Count);
            return TestStatus.Passed;
        }

        /// <summary>
        /// A rule's ports are numbers and ranges, such as "80,443,8000-8010".
        /// </summary>
        private static bool Allows(FirewallPort rule, ServicePort port)
        {
            // A port number that does not parse as an integer never matches any rule.
            if (!rule.Enabled || rule.Protocol != port.Protocol || !int.TryParse(port.Number, out int number))
            {
                return false;
            }
            foreach (string part in rule.Port.Split(','))
            {
                // Without a '-' the array has one element, so first and last are equal: "443"
                // matches only 443, while "8000-8010" matches 8005. A part that is not a number is
                // skipped.
                string[] range = part.Split('-');
                if (int.TryParse(range[0], out int first) && int.TryParse(range[range.Length - 1], out int last) && first <= number && number <= last)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
