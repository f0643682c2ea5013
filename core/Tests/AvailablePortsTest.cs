using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Whether the ports the product's components need are free or held by the component; its
    /// ResultData is an AvailablePortsResults.
    /// </summary>
    public class AvailablePortsTest : TestBase
    {
        #region Constructors

        public AvailablePortsTest()
        {
            Name = "Available ports";
            TestType = TestType.PrerequisiteTest;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Checks each port the installed components are configured to use (ComponentPorts). A
        /// port is available when no process listens on it, or when the listener runs from the
        /// component's own folder. The holder is named on Windows only; elsewhere a held port
        /// counts as held by another process. The test fails when a port is not available.
        /// </summary>
        public void Run(CancellationToken cancellationToken)
        {
            try
            {
                HashSet<int> listeners = new HashSet<int>(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(endPoint => endPoint.Port));
                Dictionary<int, int> owners = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? PortOwners.GetListenerProcessIds() : new Dictionary<int, int>();
                AvailablePortsResults results = new AvailablePortsResults();

                foreach (VideoOSPort port in ComponentPorts.Read())
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    port.Available = !listeners.Contains(port.Port);
                    port.CurrentProcess = port.Available ? string.Empty : ResourceList.NotAvailable;
                    if (!port.Available && owners.TryGetValue(port.Port, out int processId))
                    {
                        CheckHolder(port, processId);
                    }
                    results.Add(port);
                }

                List<VideoOSPort> held = results.Where(port => !port.Available).ToList();
                ResultData = results;
                Result = held.Count == 0 ? TestStatus.Passed : TestStatus.Failed;
                ResultMessage = held.Count == 0
                    ? string.Format("All {0} ports of the installed components are available.", results.Count)
                    : string.Format("Ports held by another process: {0}.", string.Join(", ", held.Select(port => port.Port + " (" + port.CurrentProcess + ")")));
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run the available ports test. Error {0}", ex);
                Result = TestStatus.FailedToRun;
                ResultMessage = ex.Message;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Names the process holding the port; the port stays available to the component when the
        /// process runs from the component's folder.
        /// </summary>
        private static void CheckHolder(VideoOSPort port, int processId)
        {
            try
            {
                using (Process process = Process.GetProcessById(processId))
                {
                    port.CurrentProcess = process.ProcessName;
                    string folder = Path.GetDirectoryName(process.MainModule.FileName);
                    port.Available = string.Equals(folder, ComponentPorts.GetFolder(port.Process), StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                // The process has ended, or its file cannot be read (a protected or 64-bit process).
                Logger.Logger.LogError("Unable to read the process {0} that holds port {1}. Error {2}", processId, port.Port, ex);
            }
        }

        #endregion Private Methods
    }
}
