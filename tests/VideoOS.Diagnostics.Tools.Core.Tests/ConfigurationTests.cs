/*
 * Checks that a configuration saved by ConfigurationWriter reopens through ConfigurationReader
 * with its data intact, once for a site report and once for a prerequisites report. xUnit builds a
 * new instance for each test, so the constructor points the static IOResources.DiagnosticsPath at
 * a fresh temporary folder before each test and Dispose deletes that folder afterwards. Because
 * the path is static, these tests rely on the assembly-wide setting that runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives every test instance its own folder, so files saved by one test
        /// never show up in another.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ConfigurationTests" + Guid.NewGuid());

        public ConfigurationTests()
        {
            // The writer saves under this path; the first test's directory check depends on it
            // being set before the save.
            IOResources.DiagnosticsPath = _folder;
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the report files the test saved.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedReportOpensWithItsSiteAndSections()
        {
            // As the report view saves each site and App.Main opens the file given to it.
            Site site = MFASitesManager.Instance.CreateHomeSite();
            var configuration = new SystemConfiguration(site.Name);
            configuration.OperatingSystem.OperatingSystemInformation.Add("Caption", "Windows Server");
            // The BIOS entry's key is a pair of strings and its value is a string; all three are
            // compared after reopening.
            configuration.HardwareInformation.Bios.Items.Add(new KeyValuePair<Tuple<string, string>, string>(Tuple.Create("SMBIOSBIOSVersion", "Version"), "1.2"));
            configuration.Processor.Name = "CPU";
            configuration.PatchCollection.Add(new Patch { Name = "KB1" });

            // The save reports success through its return value and gives back the file's path
            // through the out parameter.
            Assert.True(ConfigurationWriter.SaveConfiguration(configuration, site, out string path));
            var opened = ConfigurationReader.OpenConfiguration(path);

            Assert.Equal(IOResources.DiagnosticsPath, Path.GetDirectoryName(path));
            // A site report gets the .mclog extension; a prerequisites report gets .mpclog, as
            // checked in the second test.
            Assert.EndsWith(".mclog", path);
            // The opened pair holds the site as its Key and the configuration as its Value; the
            // machine name comes from the site name passed to the constructor.
            Assert.Equal(site.Name, opened.Key.Name);
            Assert.Equal(site.Name, opened.Value.MachineName);
            Assert.Equal("Windows Server", opened.Value.OperatingSystem.OperatingSystemInformation["Caption"]);
            var bios = opened.Value.HardwareInformation.Bios.Items.Single();
            Assert.Equal(("SMBIOSBIOSVersion", "Version", "1.2"), (bios.Key.Item1, bios.Key.Item2, bios.Value));
            Assert.Equal("CPU", opened.Value.Processor.Name);
            Assert.Equal("KB1", opened.Value.PatchCollection.Single().Name);
        }

        [Fact]
        public void PrerequisitesReportKeepsItsTestResults()
        {
            // The three kinds of test, as SystemConfigurationThreading.RunPrerequisitesCheck leaves them.
            var configuration = new SystemConfiguration(Environment.MachineName);
            var ports = new AvailablePortsResults { new VideoOSPort { Port = 7563, Process = VideoOSProcess.RecordingServer, CurrentProcess = "other", Available = false } };
            configuration.TestCollection = new TestCollection
            {
                new InstalledVersionTest { Result = TestStatus.Passed },
                new ServiceAccountTest { Result = TestStatus.Warning },
                new AvailablePortsTest { Result = TestStatus.Failed, ResultData = ports }
            };

            Assert.True(ConfigurationWriter.SavePrerequisites(configuration, out string path));
            var opened = ConfigurationReader.OpenConfiguration(path);

            Assert.EndsWith(".mpclog", path);
            // The types are compared in order, so the reader must bring back each test's concrete
            // type, not only the base type.
            Assert.Equal(new[] { typeof(InstalledVersionTest), typeof(ServiceAccountTest), typeof(AvailablePortsTest) }, opened.Value.TestCollection.Select(saved => saved.GetType()));
            Assert.Equal(new[] { TestStatus.Passed, TestStatus.Warning, TestStatus.Failed }, opened.Value.TestCollection.Select(saved => saved.Result));
            var test = (AvailablePortsTest)opened.Value.TestCollection.Last();
            // IsType requires exactly AvailablePortsResults, so the typed result data must survive
            // the round trip, not just its values.
            var port = Assert.IsType<AvailablePortsResults>(test.ResultData).Single();
            Assert.Equal((7563, VideoOSProcess.RecordingServer, "other", false), (port.Port, port.Process, port.CurrentProcess, port.Available));
        }
    }
}
