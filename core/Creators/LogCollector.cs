using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The product's log files of a period (those with IOManager's LogFileExtensions), and the
    /// services' minidump files, for a log collection. Both are taken from the product's data
    /// folder and its install folder, at any depth; in the archive they go below "Logs" and
    /// "Minidumps", then the name of the folder that holds the product's folder (ProgramData,
    /// Program Files), then their path in it.
    /// </summary>
    public sealed class LogCollector
    {
        #region Singleton

        public static LogCollector Instance { get; } = new LogCollector();

        private LogCollector()
        {
        }

        #endregion Singleton

        #region Private Fields

        private const string MinidumpExtension = ".dmp";

        #endregion Private Fields

        #region Properties

        public bool IncludeLogs { get; set; }
        public bool IncludeMinidumpFiles { get; set; }
        public bool OneDayCollection { get; set; }
        public bool OneWeekCollection { get; set; }
        public bool TwoWeekCollection { get; set; }
        public bool OneMonthCollection { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        #endregion Properties

        #region Public Methods

        public void Reset()
        {
            IncludeLogs = false;
            IncludeMinidumpFiles = false;
            OneDayCollection = false;
            OneWeekCollection = false;
            TwoWeekCollection = false;
            OneMonthCollection = false;
            StartDate = default(DateTime);
            EndDate = default(DateTime);
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Adds the log files last written in the period and, when asked for, every minidump file.
        /// The period is the last day, week, two weeks or month up to now when one of those is
        /// chosen, else StartDate to EndDate. The last day counts whole: a file last written on it,
        /// at any hour, is in.
        /// </summary>
        internal void Collect(ZipArchiveCreator zip, CancellationToken cancellationToken)
        {
            DateTime now = DateTime.Now;
            bool fixedPeriod = OneDayCollection || OneWeekCollection || TwoWeekCollection || OneMonthCollection;
            DateTime start = OneDayCollection ? now.AddDays(-1)
                : OneWeekCollection ? now.AddDays(-7)
                : TwoWeekCollection ? now.AddDays(-14)
                : OneMonthCollection ? now.AddMonths(-1)
                : StartDate;
            DateTime end = (fixedPeriod ? now : EndDate).Date.AddDays(1);

            foreach (string root in new[] { IOResources.ProductDataPath, IOResources.ProductInstallPath }.Where(Directory.Exists))
            {
                string rootLabel = new DirectoryInfo(root).Parent?.Name;
                List<string> files = new List<string>();
                FindFiles(root, files);
                foreach (string file in files)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    string extension = Path.GetExtension(file);
                    string entryName = rootLabel + "/" + ZipArchiveCreator.GetRelativePath(root, file);
                    if (IncludeLogs && IOManager.Instance.LogFileExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
                    {
                        DateTime lastWrite = File.GetLastWriteTime(file);
                        if (lastWrite >= start && lastWrite < end)
                        {
                            FileManager.Add(file, () => zip.AddFile(file, "Logs/" + entryName));
                        }
                    }
                    else if (IncludeMinidumpFiles && string.Equals(extension, MinidumpExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        FileManager.Add(file, () => zip.AddFile(file, "Minidumps/" + entryName));
                    }
                }
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Adds the files below the folder, at any depth, to files; a folder that cannot be read
        /// is logged and left out.
        /// </summary>
        private static void FindFiles(string folder, List<string> files)
        {
            try
            {
                files.AddRange(Directory.GetFiles(folder));
                foreach (string subFolder in Directory.GetDirectories(folder))
                {
                    FindFiles(subFolder, files);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.Logger.LogError("Unable to read the folder {0}. Exception: {1}", folder, ex);
            }
        }

        #endregion Private Methods
    }
}
