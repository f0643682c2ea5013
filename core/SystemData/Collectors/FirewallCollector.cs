using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// Whether Windows Firewall is on in any profile, and its inbound allow rules for given ports,
    /// from WMI root\StandardCimv2.
    /// </summary>
    internal static class FirewallCollector
    {
        #region Private Fields

        private const string Scope = @"root\StandardCimv2";

        #endregion Private Fields

        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var firewall = new FirewallElements
            {
                // Enabled is 1 (True) for a profile that is on.
                Enabled = WmiReader.Get(Scope, "SELECT Enabled FROM MSFT_NetFirewallProfile").Any(profile => Convert.ToInt32(profile["Enabled"]) == 1).ToString()
            };

            // Direction 1 is inbound, Action 2 allow. A rule's port filter has the rule's InstanceID.
            Dictionary<string, ManagementBaseObject> rules = WmiReader.Get(Scope, "SELECT InstanceID, DisplayName, Enabled FROM MSFT_NetFirewallRule WHERE Direction = 1 AND Action = 2")
                .ToDictionary(rule => WmiReader.Text(rule, "InstanceID"));
            foreach (ManagementBaseObject filter in WmiReader.Get(Scope, "SELECT InstanceID, Protocol, LocalPort FROM MSFT_NetFirewallPortFilter"))
            {
                string[] localPorts = filter["LocalPort"] as string[] ?? new string[0];
                if (!rules.TryGetValue(WmiReader.Text(filter, "InstanceID"), out ManagementBaseObject rule) || localPorts.Length == 0 || localPorts.Contains("Any"))
                {
                    continue;
                }
                firewall.FirewallPortsList.Add(new FirewallPort
                {
                    ApplicationName = WmiReader.Text(rule, "DisplayName"),
                    Port = string.Join(",", localPorts),
                    Protocol = WmiReader.Text(filter, "Protocol"),
                    // Enabled is 1 for an enabled rule, 2 for a disabled one.
                    Enabled = Convert.ToInt32(rule["Enabled"]) == 1
                });
            }
            firewall.FirewallPortsList = firewall.FirewallPortsList.OrderBy(port => port.ApplicationName).ToList();

            configuration.FirewallElements = firewall;
        }

        #endregion Public Methods
    }
}
