/*
 * Runs the upgrade prerequisites check on one empty local site whose Recording Server config names
 * a chosen TCP port, then reads the AvailablePortsTest result. The port is either held by a
 * loopback listener or freed just before the check, so the result shows whether the check can tell
 * a taken port from a free one. The install path points at a random temp folder that Dispose
 * deletes. The class joins the GlobalSystemData collection so that xUnit does not run it in
 * parallel with other classes in that collection that share the singleton.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.Threading;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    [Collection("GlobalSystemData")]
    public class UpgradeCheckTests : IDisposable
    {
        private readonly string _installFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public UpgradeCheckTests()
        {
            IOResources.ProductInstallPath = _installFolder;
        }

        public void Dispose()
        {
            Directory.Delete(_installFolder, true);
        }

        [Fact]
        public void PortHeldByAnotherProcessFailsThePortTest()
        {
            // Port 0 lets the operating system pick a free port, which is then read back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                AvailablePortsTest test = RunCheckWithRecordingServerOn(port);

                Assert.Equal(TestStatus.Failed, test.Result);
                // The result has one row per port, and the configured port must be reported as
                // unavailable.
                Assert.False(((AvailablePortsResults)test.ResultData).Single(row => row.Port == port).Available);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void FreePortPassesThePortTest()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener releases the port it was given, so the check sees it as free.
            listener.Stop();

            AvailablePortsTest test = RunCheckWithRecordingServerOn(port);

            Assert.Equal(TestStatus.Passed, test.Result);
            Assert.True(((AvailablePortsResults)test.ResultData).Single(row => row.Port == port).Available);
        }

        /// <summary>
        /// Configures the port in the component's folder and runs the check as
        /// UpgradePrerequisitesCheckViewModel.DoWork does.
        /// </summary>
        private AvailablePortsTest RunCheckWithRecordingServerOn(int port)
        {
            // The config goes in the folder named by the Recording Server's description under the
            // install path.
            string folder = Path.Combine(_installFolder, VideoOSProcess.RecordingServer.GetDescription());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Recorder.config"), "<configuration><appSettings><add key=\"Port\" value=\"" + port + "\" /></appSettings></configuration>");

            // Cleared first, so First() below can only find this site's configuration.
            GlobalSystemData.Instance.Clear();
            Site localSite = Site.CreateEmptySite();
            GlobalSystemData.Instance.TryAdd(localSite, new SystemConfiguration(localSite.Name));
            using (CancellationTokenSource tokenSource = new CancellationTokenSource())
            {
                // The token is never cancelled, so the check runs to its end.
                new SystemConfigurationThreading(tokenSource.Token).RunPrerequisitesCheck(VideoOSVersion.V24R2);
            }
            // Single throws unless the check added exactly one port test to the site's collection.
            return (AvailablePortsTest)GlobalSystemData.Instance.First().Value.TestCollection.Single(test => test is AvailablePortsTest);
        }
    }
}
