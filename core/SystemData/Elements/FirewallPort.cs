/*
 * One firewall port rule. Its Enabled is a bool, while the firewall section's Enabled is text.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class FirewallPort
    {
        public string ApplicationName { get; set; }
        public string Port { get; set; }
        public string Protocol { get; set; }
        public bool Enabled { get; set; }
    }
}
