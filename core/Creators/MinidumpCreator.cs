using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// Dumps of running processes for a log collection: one "&lt;name&gt;_&lt;id&gt;.dmp" of the
    /// chosen MiniDumpType for each process in Processes, below "ProcessDumps" in the archive.
    /// </summary>
    public sealed class MinidumpCreator
    {
        #region Singleton

        public static MinidumpCreator Instance { get; } = new MinidumpCreator();

        private MinidumpCreator()
        {
        }

        #endregion Singleton

        #region Native Methods

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, MiniDumpType dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        #endregion Native Methods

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
            List<ProcessItem> processes = new List<ProcessItem>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    processes.Add(new ProcessItem { Name = process.ProcessName, Id = process.Id });
                }
            }
            Processes = processes;
        }

        /// <summary>
        /// The processes of Processes whose ids are among the selected ones.
        /// </summary>
        public List<ProcessItem> GetSelectedProcesses(List<ProcessItem> selectedProcesses)
        {
            return Processes.Where(process => selectedProcesses.Any(selected => selected.Id == process.Id)).ToList();
        }

        public void Reset()
        {
            IncludeMinidump = false;
            MiniDumpType = default(MiniDumpType);
            Processes = new List<ProcessItem>();
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Dumps each process into the folder and adds the dumps; a process that has ended or
        /// cannot be dumped is logged and left out.
        /// </summary>
        internal void CreateDumps(ZipArchiveCreator zip, string folder, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(folder);
            foreach (ProcessItem item in Processes)
            {
                cancellationToken.ThrowIfCancellationRequested();
                string dumpFile = Path.Combine(folder, $"{item.Name}_{item.Id}.dmp");
                try
                {
                    using (Process process = Process.GetProcessById(item.Id))
                    using (FileStream stream = new FileStream(dumpFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        if (!MiniDumpWriteDump(process.Handle, (uint)process.Id, stream.SafeFileHandle, MiniDumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero))
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Logger.LogError("Unable to dump the process {0} ({1}). Exception: {2}", item.Name, item.Id, ex);
                    File.Delete(dumpFile);
                }
            }
            zip.AddDirectory(folder, "ProcessDumps");
        }

        #endregion Internal Methods
    }
}
