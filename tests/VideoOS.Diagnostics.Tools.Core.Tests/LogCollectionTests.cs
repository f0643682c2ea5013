/*
 * Drives log collection end to end against a fake product layout under a per-test temporary root.
 * The constructor points IOResources at that root and clears GlobalSystemData, and Dispose deletes
 * the root and resets the process exit code. Command-line runs go through RunCommandLine and are
 * judged by Environment.ExitCode and by the entries of the single zip on the fake desktop. The
 * cancel tests run InformationCollectorThreading on its own thread and hook shared singleton
 * events, so the order of subscribing, resetting and unsubscribing matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Commandline;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Logging;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.Threading;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Log collection from the command line as App.Main starts it, and from the dialog as
    /// LogAndDiagnosticsCollectLogsViewModel runs it, over a product data folder in a temporary
    /// folder. Site analysis is off (no sites in GlobalSystemData).
    /// </summary>
    public class LogCollectionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID folder and
        /// never shares files with another.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "LogCollectionTests", Guid.NewGuid().ToString("N"));
        private readonly string _logs;

        public LogCollectionTests()
        {
            // The log file sits beside the per-test roots rather than inside one, so the recursive
            // delete in Dispose leaves it alone.
            IOResources.LogFile = Path.Combine(Path.GetTempPath(), "LogCollectionTests", "DiagnosticsTool.log");
            IOResources.ProductDataPath = Path.Combine(_root, "ProgramData", "VideoOS");
            IOResources.ProductInstallPath = Path.Combine(_root, "Program Files", "VideoOS");
            IOResources.Desktop = Path.Combine(_root, "Desktop");
            IOResources.TempFolder = Path.Combine(_root, "Temp");
            // Only the Logs folder is created; the desktop is left absent, so a rejected run can
            // be detected by the desktop still not existing.
            _logs = Directory.CreateDirectory(Path.Combine(IOResources.ProductDataPath, "Logs")).FullName;
            // Clears sites left by other tests before this test collects.
            GlobalSystemData.Reset();
        }

        public void Dispose()
        {
            // A format-error test leaves the exit code set; resetting it keeps later tests and the
            // test host from seeing it.
            Environment.ExitCode = (int)ExitCode.Success;
            Directory.Delete(_root, true);
        }

        [Fact]
        public void LogsOfOneDayTakeYesterdaysLogAndLeaveLastMonths()
        {
            // Twenty hours back falls inside a one-day period, while thirty days back falls
            // outside it.
            WriteLog("yesterday.log", DateTime.Now.AddHours(-20));
            WriteLog("lastmonth.log", DateTime.Now.AddDays(-30));

            RunCommandLine(new Dictionary<string, string> { { "LOGS", "1d" } });

            Assert.Equal((int)ExitCode.Success, Environment.ExitCode);
            // Entries use forward slashes and sit under Logs/ProgramData, mirroring the data
            // folder's Logs subfolder.
            Assert.Equal(new[] { "Logs/ProgramData/Logs/yesterday.log" }, ReadZipEntries());
        }

        [Fact]
        public void TheLastDayOfThePeriodCountsWhole()
        {
            // Written later today, after the switch was read, as the services' logs are during the run.
            WriteLog("today.log", DateTime.Today.AddDays(1).AddTicks(-1));
            // Midnight tomorrow lies just past the end of the period, so this file must be left
            // out, while the one stamped one tick earlier is kept.
            WriteLog("tomorrow.log", DateTime.Today.AddDays(1));

            RunCommandLine(new Dictionary<string, string> { { "LOGS", "3d" } });

            // Both files are recent, so the three-day start plays no part; only the end of the
            // period is tested.
            Assert.Equal(new[] { "Logs/ProgramData/Logs/today.log" }, ReadZipEntries());
        }

        [Fact]
        public void IncludeListAddsTheListedFile()
        {
            string extra = Path.Combine(_root, "extra.txt");
            File.WriteAllText(extra, "extra");
            string list = Path.Combine(_root, "list.txt");
            // The list holds one full path per line, and the trailing newline must not add an
            // entry.
            File.WriteAllText(list, extra + Environment.NewLine);

            RunCommandLine(new Dictionary<string, string> { { "INCLUDELIST", list } });

            Assert.Equal((int)ExitCode.Success, Environment.ExitCode);
            // Listed files are stored under AdditionalFiles by file name only, not by their full
            // path.
            Assert.Equal(new[] { "AdditionalFiles/extra.txt" }, ReadZipEntries());
        }

        [Theory]
        [InlineData("LOGSS", "1d")]
        [InlineData("LOGS", "1y")]
        public void UnknownSwitchOrBadPeriodIsAFormatErrorAndCollectsNothing(string name, string value)
        {
            WriteLog("yesterday.log", DateTime.Now.AddHours(-20));

            // EVENTVIEWER is valid on its own; IncludeEventViewer staying false shows that a
            // single bad switch rejects the whole set before any option is applied.
            RunCommandLine(new Dictionary<string, string> { { "EVENTVIEWER", "Application" }, { name, value } });

            Assert.Equal((int)ExitCode.FormatError, Environment.ExitCode);
            // A format error creates neither a zip nor the desktop folder.
            Assert.False(Directory.Exists(IOResources.Desktop));
            Assert.False(EventViewerExporter.Instance.IncludeEventViewer);
        }

        [Fact]
        public void CancelDuringTheRunRemovesThePartialZip()
        {
            WriteLog("yesterday.log", DateTime.Now.AddHours(-20));
            // IsCommandLine is shared, and the command-line tests leave it true.
            UIConsoleManagerService.Instance.IsCommandLine = false;
            // The options as the dialog sets them.
            ZipArchiveCreator.Instance.Reset();
            ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileName, Environment.MachineName, "test");
            LogCollector.Instance.IncludeLogs = true;
            LogCollector.Instance.OneMonthCollection = true;
            bool zipWhenCancelled = false, canceled = false, completed = false;
            // The window cancels when the logs are being collected, as MainViewModel does.
            EventHandler<ProgressEventArgs> progress = (sender, e) =>
            {
                // Only the log-collecting step cancels; earlier progress reports pass through.
                if (e.ProgressTitle == "Collecting logs")
                {
                    // Recorded at the moment of cancel: the zip already existed, so its absence
                    // afterwards means it was removed, not that it was never written.
                    zipWhenCancelled = File.Exists(ZipArchiveCreator.Instance.ZipSavePath);
                    ProgressController.Instance.Cancel();
                }
            };
            ProgressController.Instance.OnProgressChanged += progress;

            InformationCollectorThreading collector = new InformationCollectorThreading();
            collector.OnInformationCollectionCompleted += (sender, e) => completed = true;
            // Reset before this run's handler is attached and before the thread starts, so the run
            // begins with a clear cancel state.
            UIConsoleManagerService.Instance.GetProgressController().Reset();
            EventHandler onCanceled = (sender, e) => canceled = true;
            UIConsoleManagerService.Instance.GetProgressController().Canceled += onCanceled;
            // Join blocks until Run returns, so the assertions see the finished state; the
            // handlers are removed afterwards so they cannot fire during other tests.
            Thread thread = new Thread(collector.Run) { IsBackground = true, Name = "InformationCollection Task" };
            thread.Start();
            thread.Join();
            ProgressController.Instance.OnProgressChanged -= progress;
            UIConsoleManagerService.Instance.GetProgressController().Canceled -= onCanceled;
            // LogCollector options are shared, so they are cleared for later tests.
            LogCollector.Instance.Reset();

            Assert.True(zipWhenCancelled);
            Assert.False(File.Exists(ZipArchiveCreator.Instance.ZipSavePath));
            // A cancelled run must still raise its completion event as well as the cancel event.
            Assert.True(canceled && completed);
            Assert.True(UIConsoleManagerService.Instance.GetIsCancelled());
            // Cancellation must not surface as an exception captured by the collector.
            Assert.Null(collector.Exception);
        }

        [Fact]
        public void CancelAfterTheRunEndedReachesOnlyThisRunsHandlers()
        {
            UIConsoleManagerService.Instance.IsCommandLine = false;
            ZipArchiveCreator.Instance.Reset();
            ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileName, Environment.MachineName, "test");
            bool earlierRunCanceled = false;
            // Subscribed before Reset, this stands in for a handler left from an earlier run;
            // Reset must detach it.
            UIConsoleManagerService.Instance.GetProgressController().Canceled += (sender, e) => earlierRunCanceled = true;
            InformationCollectorThreading collector = new InformationCollectorThreading();
            Thread thread = new Thread(collector.Run) { IsBackground = true, Name = "InformationCollection Task" };
            using (ManualResetEventSlim atStep = new ManualResetEventSlim(), release = new ManualResetEventSlim())
            {
                // Blocks the collector thread at its first progress report until the cancel
                // handler releases it, which fixes where the run is when Cancel is called.
                EventHandler<ProgressEventArgs> progress = (sender, e) => { atStep.Set(); release.Wait(); };
                ProgressController.Instance.OnProgressChanged += progress;
                // As the dialog: its handler, subscribed before the run, waits while the run ends.
                UIConsoleManagerService.Instance.GetProgressController().Reset();
                // Releases the blocked run and waits for it to finish inside the handler, so the
                // rest of the cancel delivery happens after the run has ended.
                UIConsoleManagerService.Instance.GetProgressController().Canceled += (sender, e) => { release.Set(); thread.Join(); };
                thread.Start();
                // Waits until the run is held inside a progress report before cancelling from this
                // thread.
                atStep.Wait();
                ProgressController.Instance.Cancel();
                ProgressController.Instance.OnProgressChanged -= progress;
            }

            // The handler attached before Reset must not be reached, even though cancel is
            // delivered after the run has ended.
            Assert.False(earlierRunCanceled);
            Assert.Null(collector.Exception);
        }

        private void WriteLog(string name, DateTime lastWrite)
        {
            string path = Path.Combine(_logs, name);
            File.WriteAllText(path, name);
            // The period filter goes by last-write time, and writing stamps the current time, so
            // the time is set after the write.
            File.SetLastWriteTime(path, lastWrite);
        }

        /// <summary>
        /// As App.Main: the console mode is set, then the switches are handed over.
        /// </summary>
        private static void RunCommandLine(Dictionary<string, string> args)
        {
            UIConsoleManagerService.Instance.IsCommandLine = true;
            CommandLine.Instance.RunCollection(args);
        }

        private static string[] ReadZipEntries()
        {
            // Single fails the test if the run wrote no zip, or more than one, to the desktop.
            string zip = Directory.GetFiles(IOResources.Desktop, "*.zip").Single();
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                return archive.Entries.Select(entry => entry.FullName).ToArray();
            }
        }
    }
}
