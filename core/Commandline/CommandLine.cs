using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.Threading;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tools.Core.Commandline
{
    /// <summary>
    /// Log collection from the command line, without a window.
    /// </summary>
    public sealed class CommandLine
    {
        #region Singleton

        public static CommandLine Instance { get; } = new CommandLine();

        private CommandLine()
        {
        }

        #endregion Singleton

        #region Public Methods

        /// <summary>
        /// Collects what the switches ask for. Keys are the switch names as typed, without the
        /// slash, in any case; values are the text after the first colon:
        /// LOGS:&lt;n&gt;d|w|m (the logs of the last n days, weeks or months),
        /// INCLUDEMINIDUMPS:true|false (the services' minidump files),
        /// EVENTVIEWER:&lt;log&gt;,... (Application, Security, Setup, System),
        /// DB:true|false (a backup of the surveillance database), DBLOGSERVER:true|false (a
        /// backup of the log server's database) and INCLUDELIST:&lt;file&gt; (a text file with a
        /// file or folder path on each line). The sites in GlobalSystemData are analysed too. The
        /// archive goes to ZipArchiveCreator's default folder under the default name.
        /// The run blocks until the collection has ended, prints the archive's path or the error
        /// and sets the process exit code; an unknown switch or a bad value collects nothing and
        /// sets ExitCode.FormatError.
        /// </summary>
        public void RunCollection(Dictionary<string, string> args)
        {
            ResetCollectors();
            foreach (KeyValuePair<string, string> arg in args)
            {
                if (!ApplySwitch(arg.Key.ToUpperInvariant(), arg.Value))
                {
                    Logger.Logger.LogToConsole(LogLevel.Error, "Invalid switch or value: /{0}:{1}", arg.Key, arg.Value);
                    ResetCollectors();
                    Environment.ExitCode = (int)ExitCode.FormatError;
                    return;
                }
            }

            CheckDatabaseConnections();
            ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileName, Environment.MachineName, DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss.ffff", CultureInfo.InvariantCulture));

            UIConsoleManagerService.Instance.GetProgressController().Reset();
            InformationCollectorThreading collector = new InformationCollectorThreading();
            collector.Run();

            if (collector.Exception == null)
            {
                Logger.Logger.LogToConsole(LogLevel.Info, "The collected information can be found in: {0}", ZipArchiveCreator.Instance.ZipSavePath);
                Environment.ExitCode = (int)ExitCode.Success;
            }
            else
            {
                Logger.Logger.LogToConsole(LogLevel.Error, "Collection failed: {0}", collector.Exception.Message);
                Environment.ExitCode = (int)ExitCode.CollectionFailed;
            }
            ResetCollectors();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Sets the collectors as the switch asks; false for an unknown switch or a bad value.
        /// </summary>
        private static bool ApplySwitch(string name, string value)
        {
            bool include;
            switch (name)
            {
                case "LOGS":
                    return SetLogsPeriod(value);
                case "INCLUDEMINIDUMPS":
                    if (!bool.TryParse(value, out include))
                    {
                        return false;
                    }
                    LogCollector.Instance.IncludeMinidumpFiles = include;
                    return true;
                case "EVENTVIEWER":
                    return SetEventLogs(value);
                case "DB":
                    if (!bool.TryParse(value, out include))
                    {
                        return false;
                    }
                    DatabaseCreator.Instance.IncludeDatabaseBackup = include;
                    return true;
                case "DBLOGSERVER":
                    if (!bool.TryParse(value, out include))
                    {
                        return false;
                    }
                    DatabaseCreator.Instance.IncludeLogServerBackup = include;
                    return true;
                case "INCLUDELIST":
                    return AddIncludeList(value);
                default:
                    return false;
            }
        }

        /// <summary>
        /// A period of 1 to 999 days (d), weeks (w) or months (m) up to now, as the dialog sets
        /// its periods.
        /// </summary>
        private static bool SetLogsPeriod(string value)
        {
            Match match = Regex.Match(value, "^([1-9][0-9]{0,2})([dwm])$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return false;
            }

            int count = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            char unit = char.ToLowerInvariant(match.Groups[2].Value[0]);
            DateTime now = DateTime.Now;
            LogCollector.Instance.IncludeLogs = true;
            LogCollector.Instance.OneDayCollection = count == 1 && unit == 'd';
            LogCollector.Instance.OneWeekCollection = count == 1 && unit == 'w';
            LogCollector.Instance.TwoWeekCollection = count == 2 && unit == 'w';
            LogCollector.Instance.OneMonthCollection = count == 1 && unit == 'm';
            LogCollector.Instance.StartDate = unit == 'd' ? now.AddDays(-count) : unit == 'w' ? now.AddDays(-7 * count) : now.AddMonths(-count);
            LogCollector.Instance.EndDate = now;
            return true;
        }

        private static bool SetEventLogs(string value)
        {
            foreach (string logName in value.Split(','))
            {
                string name = Enum.GetNames(typeof(EventViewerLog)).FirstOrDefault(n => string.Equals(n, logName.Trim(), StringComparison.OrdinalIgnoreCase));
                if (name == null)
                {
                    return false;
                }
                EventViewerExporter.Instance.LogsToExport.Add((EventViewerLog)Enum.Parse(typeof(EventViewerLog), name));
            }
            EventViewerExporter.Instance.IncludeEventViewer = true;
            return true;
        }

        /// <summary>
        /// Adds each file or folder the list names; a path that is not there is reported and left
        /// out. A list that is not there is a bad value.
        /// </summary>
        private static bool AddIncludeList(string listFile)
        {
            if (!File.Exists(listFile))
            {
                return false;
            }

            foreach (string line in File.ReadAllLines(listFile).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (File.Exists(line))
                {
                    FileManager.Instance.AddFile(new FileInfo(line));
                }
                else if (Directory.Exists(line))
                {
                    FileManager.Instance.AddDirectory(new DirectoryInfo(line));
                }
                else
                {
                    Logger.Logger.LogToConsole(LogLevel.Error, "The path {0} of the include list does not exist; it is not collected.", line);
                }
            }
            return true;
        }

        /// <summary>
        /// A database backup is kept only when its server is installed here and its database can
        /// be reached, as the dialog checks before it collects.
        /// </summary>
        private static void CheckDatabaseConnections()
        {
            if (DatabaseCreator.Instance.IncludeDatabaseBackup)
            {
                SqlConnectionServerType? serverType = ProductDetails.IsManagementServerInstalled ? SqlConnectionServerType.ManagementServer
                    : ProductDetails.IsEventServerInstalled ? SqlConnectionServerType.EventServer
                    : (SqlConnectionServerType?)null;
                if (serverType == null || !new SqlManager(serverType.Value).TryConnectToDatabase())
                {
                    Logger.Logger.LogToConsole(LogLevel.Error, "No connection to the surveillance database; it is not collected.");
                    DatabaseCreator.Instance.IncludeDatabaseBackup = false;
                }
            }
            if (DatabaseCreator.Instance.IncludeLogServerBackup)
            {
                if (!ProductDetails.IsLogServerInstalled || !new SqlManager(SqlConnectionServerType.LogServer).TryConnectToDatabase())
                {
                    Logger.Logger.LogToConsole(LogLevel.Error, "No connection to the log server database; it is not collected.");
                    DatabaseCreator.Instance.IncludeLogServerBackup = false;
                }
            }
        }

        /// <summary>
        /// Clears every collector's options, as the dialog does before and after a collection; the
        /// sites in GlobalSystemData stay.
        /// </summary>
        private static void ResetCollectors()
        {
            EventViewerExporter.Instance.Reset();
            MinidumpCreator.Instance.Reset();
            DatabaseCreator.Instance.Reset();
            LogCollector.Instance.Reset();
            ZipArchiveCreator.Instance.Reset();
            FileManager.Instance.Reset();
            DatabaseManager.Instance.Clear();
        }

        #endregion Private Methods
    }
}
