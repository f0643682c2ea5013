using System;
using System.IO;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Logger
{
    /// <summary>
    /// The tool's log file, IOResources.LogFile. CreateLog opens it once per process; a later call,
    /// or a line written before any call, uses the same file. A message with no arguments is written
    /// as it is, so braces in it need no escaping.
    /// </summary>
    public static class Logger
    {
        #region Private Fields

        private static readonly object _lock = new object();
        private static string _logFile;

        #endregion Private Fields

        #region Public Methods

        public static void CreateLog()
        {
            lock (_lock)
            {
                if (_logFile != null)
                {
                    return;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(IOResources.LogFile));
                _logFile = IOResources.LogFile;
            }
        }

        public static void LogInfo(string format, params object[] args)
        {
            Write(LogLevel.Info, Format(format, args));
        }

        public static void LogGeneral(string message)
        {
            Write(LogLevel.General, message);
        }

        public static void LogError(string format, params object[] args)
        {
            Write(LogLevel.Error, Format(format, args));
        }

        /// <summary>
        /// Writes to the console the process attached to, errors to its error stream, and to the
        /// log file.
        /// </summary>
        public static void LogToConsole(LogLevel level, string format, params object[] args)
        {
            string message = Format(format, args);
            if (level == LogLevel.Error)
            {
                Console.Error.WriteLine(message);
            }
            else
            {
                Console.WriteLine(message);
            }
            Write(level, message);
        }

        #endregion Public Methods

        #region Private Methods

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        private static void Write(LogLevel level, string message)
        {
            CreateLog();
            lock (_lock)
            {
                try
                {
                    File.AppendAllText(_logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}");
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // A line that cannot be written (the file held by another copy of the tool, or
                    // not writable) is dropped, so logging never ends the caller's work.
                }
            }
        }

        #endregion Private Methods
    }
}
