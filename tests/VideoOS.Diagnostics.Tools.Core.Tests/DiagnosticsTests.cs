/*
 * Runs TestManager's diagnostic tests against hand-built SystemConfiguration objects and checks
 * their results. RunTest runs every test on a configuration and then picks one by name from the
 * singleton's AvailableTests, so each lookup sees the state left by that run. WithService builds a
 * site with a running Recording Server and an Event Server in the given state.
 */
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class DiagnosticsTests
    {
        // As SystemConfigurationThreading.Run tests a site once its sections are collected, and
        // the report takes the results (LogsAndDiagnosticsViewModel.FindAndDisplaySystemConfiguration).
        private static TestBase RunTest(SystemConfiguration configuration, string name)
        {
            TestManager.Instance.RunTests(configuration);
            // Single throws unless exactly one available test has this name, so a missing or
            // duplicated name fails here.
            return new TestCollection(TestManager.Instance.AvailableTests).Single(test => test.Name == name);
        }

        private static SystemConfiguration WithService(string state)
        {
            var configuration = new SystemConfiguration("SERVER1");
            configuration.VideoOSServices.VideoOSServicesInformation.Add(new VideoOSService { Name = "Recording Server", Status = "Running", StartMode = "Auto" });
            configuration.VideoOSServices.VideoOSServicesInformation.Add(new VideoOSService { Name = "Event Server", Status = state, StartMode = "Auto" });
            return configuration;
        }

        [Fact]
        public void StoppedServiceFailsAndRunningOnesPass()
        {
            // The name is read from a fresh instance, so the lookup does not depend on a literal
            // display name.
            string name = new ProductServicesRunningTest().Name;

            TestBase stopped = RunTest(WithService("Stopped"), name);
            Assert.Equal(TestStatus.Failed, stopped.Result);
            // The failure message names the stopped service with its state in parentheses.
            Assert.Contains("Event Server (Stopped)", stopped.ResultMessage);

            Assert.Equal(TestStatus.Passed, RunTest(WithService("Running"), name).Result);
        }

        [Fact]
        public void MissingDataGivesFailedToRun()
        {
            // A configuration with only a server name has no collected sections, so every test
            // must report FailedToRun rather than Passed or Failed.
            TestManager.Instance.RunTests(new SystemConfiguration("SERVER1"));

            Assert.NotEmpty(TestManager.Instance.AvailableTests);
            Assert.All(TestManager.Instance.AvailableTests, test =>
            {
                Assert.Equal(TestType.DiagnosticsTest, test.TestType);
                Assert.Equal(TestStatus.FailedToRun, test.Result);
            });
        }
    }
}
