using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Threading
{
    /// <summary>
    /// One log collection: runs the collectors, as their options ask, into the archive of
    /// ZipArchiveCreator. Site analysis runs when GlobalSystemData holds sites.
    /// </summary>
    public class InformationCollectorThreading
    {
        #region Events

        /// <summary>
        /// Raised on the thread of Run when the collection has ended: completed, failed (see
        /// Exception) or cancelled (UIConsoleManagerService.GetIsCancelled()).
        /// </summary>
        public event EventHandler OnInformationCollectionCompleted;

        #endregion Events

        #region Properties

        /// <summary>
        /// The error that ended the collection, or null.
        /// </summary>
        public Exception Exception { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Collects step by step, showing each step through UIConsoleManagerService.SetMessage.
        /// A cancel of the progress controller stops the run at the next file; after a cancel or
        /// an error the unfinished archive is removed. The collectors' files in
        /// IOResources.TempFolder are removed in any case.
        /// </summary>
        public void Run()
        {
            ProgressController progressController = UIConsoleManagerService.Instance.GetProgressController();
            ZipArchiveCreator zip = ZipArchiveCreator.Instance;
            // Not disposed: ProgressController.Cancel may still call the handler below after the
            // run has ended, when an earlier handler (the dialog's) has waited for the run.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            EventHandler canceled = (sender, e) => cancellation.Cancel();
            progressController.Canceled += canceled;
            // A cancel before the run started counts too.
            if (UIConsoleManagerService.Instance.GetIsCancelled() == true)
            {
                cancellation.Cancel();
            }

            try
            {
                CancellationToken cancellationToken = cancellation.Token;
                IOManager.Instance.CleanTempFolder();
                zip.Open();

                List<KeyValuePair<string, Action>> steps = GetSteps(zip, cancellationToken);
                for (int i = 0; i < steps.Count; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    UIConsoleManagerService.Instance.SetMessage(steps[i].Key, 100.0 * i / steps.Count);
                    steps[i].Value();
                }
                cancellationToken.ThrowIfCancellationRequested();
                UIConsoleManagerService.Instance.SetMessage("Writing the archive", 100.0);
                zip.Close();
            }
            catch (OperationCanceledException)
            {
                Logger.Logger.LogInfo("The log collection was cancelled.");
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("The log collection failed. Exception: {0}", ex);
                Exception = ex;
            }
            finally
            {
                zip.Close();
                if (cancellation.IsCancellationRequested || Exception != null)
                {
                    IOManager.Instance.CleanIncompleteFile(zip.ZipSavePath);
                }
                IOManager.Instance.CleanTempFolder();
                progressController.Canceled -= canceled;
            }

            OnInformationCollectionCompleted?.Invoke(this, EventArgs.Empty);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The steps the options ask for, each with its message.
        /// </summary>
        private List<KeyValuePair<string, Action>> GetSteps(ZipArchiveCreator zip, CancellationToken cancellationToken)
        {
            List<KeyValuePair<string, Action>> steps = new List<KeyValuePair<string, Action>>();
            if (!GlobalSystemData.Instance.IsEmpty)
            {
                steps.Add(new KeyValuePair<string, Action>("Collecting the site analysis", () => CollectSitesAnalysis(zip, cancellationToken)));
            }
            if (LogCollector.Instance.IncludeLogs || LogCollector.Instance.IncludeMinidumpFiles)
            {
                steps.Add(new KeyValuePair<string, Action>("Collecting logs", () => LogCollector.Instance.Collect(zip, cancellationToken)));
            }
            if (EventViewerExporter.Instance.IncludeEventViewer)
            {
                steps.Add(new KeyValuePair<string, Action>("Exporting event logs", () => EventViewerExporter.Instance.Export(zip, Path.Combine(IOResources.TempFolder, "EventViewer"), cancellationToken)));
            }
            if (MinidumpCreator.Instance.IncludeMinidump)
            {
                steps.Add(new KeyValuePair<string, Action>("Creating process dumps", () => MinidumpCreator.Instance.CreateDumps(zip, Path.Combine(IOResources.TempFolder, "ProcessDumps"), cancellationToken)));
            }
            if (DatabaseCreator.Instance.IncludeDatabaseBackup || DatabaseCreator.Instance.IncludeLogServerBackup || DatabaseCreator.Instance.ExportDatabaseTables)
            {
                steps.Add(new KeyValuePair<string, Action>("Collecting the database", () => DatabaseCreator.Instance.Create(zip, Path.Combine(IOResources.TempFolder, "Database"), cancellationToken)));
            }
            steps.Add(new KeyValuePair<string, Action>("Collecting additional files", () => FileManager.Instance.Collect(zip, cancellationToken)));
            return steps;
        }

        /// <summary>
        /// Fills the sites' system configurations and adds each site's report (.mclog).
        /// </summary>
        private static void CollectSitesAnalysis(ZipArchiveCreator zip, CancellationToken cancellationToken)
        {
            new SystemConfigurationThreading(cancellationToken).Run();
            cancellationToken.ThrowIfCancellationRequested();
            foreach (KeyValuePair<Site, SystemConfiguration> site in GlobalSystemData.Instance)
            {
                if (ConfigurationWriter.SaveConfiguration(site.Value, site.Key, out string path))
                {
                    zip.AddFile(path, "SiteAnalysis/" + Path.GetFileName(path));
                }
            }
        }

        #endregion Private Methods
    }
}
