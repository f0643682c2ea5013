/*
 * Runs a fixed list of section collectors in order against one shared SystemConfiguration, and
 * each collector writes its own section of it. The token is checked before each section starts, so
 * a cancel takes effect between sections. A collector that throws is logged and skipped, and the
 * loop moves on to the next section.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// Fills every section of a system configuration from this machine, section by section. A
    /// section that cannot be read is logged and keeps what it held, so the others are still
    /// filled.
    /// </summary>
    internal static class SystemConfigurationCollector
    {
        #region Private Fields

        /// <summary>
        /// Pairs each section's log name with its collector. The list order is both the collection
        /// order and the order the sections appear in the log, and the name is used only in log
        /// messages.
        /// </summary>
        private static readonly List<KeyValuePair<string, Action<SystemConfiguration>>> _sections = new List<KeyValuePair<string, Action<SystemConfiguration>>>
        {
            new KeyValuePair<string, Action<SystemConfiguration>>("operating system", OperatingSystemCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("processor", ProcessorCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("graphics card", GraphicsCardCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("domain and user", DomainCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("hardware", HardwareCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>(".NET and Visual C++ runtimes", MicrosoftProductsCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("product components", VideoOSProductsCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("patches", PatchCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("plug-ins", PluginCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("services", ServicesCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("application pools", ApplicationPoolsCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("ports", PortsCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("security products", SecurityProductsCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("firewall", FirewallCollector.Collect),
            new KeyValuePair<string, Action<SystemConfiguration>>("devices", DriverCollector.Collect)
        };

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// False when a cancel stopped it before every section was read.
        /// </summary>
        public static bool Collect(SystemConfiguration configuration, CancellationToken cancellationToken)
        {
            foreach (KeyValuePair<string, Action<SystemConfiguration>> section in _sections)
            {
                // Checked only between sections. The collectors take no token, so a section that
                // has already started always runs to its end.
                if (cancellationToken.IsCancellationRequested)
                {
                    // Sections collected before the cancel stay in the configuration; the caller
                    // only learns that the run is incomplete.
                    return false;
                }
                // Catching every exception keeps one failing section from stopping the rest, for
                // example root\SecurityCenter2 being missing on Windows Server.
                try
                {
                    Logger.Logger.LogInfo("Collecting the {0}...", section.Key);
                    section.Value(configuration);
                }
                catch (Exception ex)
                {
                    Logger.Logger.LogError("Unable to collect the {0}. Error {1}", section.Key, ex);
                }
            }
            // True even when some sections threw and were only logged.
            return true;
        }

        #endregion Public Methods
    }
}
