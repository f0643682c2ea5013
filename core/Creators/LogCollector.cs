using System;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The product's log files of a period, and the services' minidump files, for a log
    /// collection.
    /// </summary>
    public sealed class LogCollector
    {
        #region Singleton

        public static LogCollector Instance { get; } = new LogCollector();

        private LogCollector()
        {
        }

        #endregion Singleton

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
    }
}
