using System;
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// Dumps of running processes for a log collection.
    /// </summary>
    public sealed class MinidumpCreator
    {
        #region Singleton

        public static MinidumpCreator Instance { get; } = new MinidumpCreator();

        private MinidumpCreator()
        {
        }

        #endregion Singleton

        #region Properties

        public bool IncludeMinidump { get; set; }
        public MiniDumpType MiniDumpType { get; set; }

        /// <summary>
        /// The running processes after GetAllProcesses; the processes to dump once selected.
        /// </summary>
        public List<ProcessItem> Processes { get; set; } = new List<ProcessItem>();

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Reads the running processes into Processes.
        /// </summary>
        public void GetAllProcesses()
        {
            throw new NotImplementedException();
        }

        public List<ProcessItem> GetSelectedProcesses(List<ProcessItem> selectedProcesses)
        {
            throw new NotImplementedException();
        }

        public void Reset()
        {
            IncludeMinidump = false;
            MiniDumpType = default(MiniDumpType);
            Processes = new List<ProcessItem>();
        }

        #endregion Public Methods
    }
}
