using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// Whether the firewall is on, and its port rules.
    /// </summary>
    public class FirewallElements
    {
        public string Enabled { get; set; }
        public List<FirewallPort> FirewallPortsList { get; set; } = new List<FirewallPort>();
    }
}
