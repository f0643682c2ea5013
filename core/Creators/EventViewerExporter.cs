using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The Windows event logs exported for a log collection: each chosen log as "&lt;log&gt;.evtx"
    /// with the messages that read it on another machine, below "EventViewer" in the archive.
    /// </summary>
    public sealed class EventViewerExporter
    {
        #region Singleton

        public static EventViewerExporter Instance { get; } = new EventViewerExporter();

        private EventViewerExporter()
        {
        }

        #endregion Singleton

        #region Properties

        public bool IncludeEventViewer { get; set; }
        public List<EventViewerLog> LogsToExport { get; } = new List<EventViewerLog>();

        #endregion Properties

        #region Public Methods

        public void Reset()
        {
            IncludeEventViewer = false;
            LogsToExport.Clear();
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Exports the chosen logs into the folder and adds them; a log that cannot be exported
        /// (the Security log needs an administrator) is logged and left out.
        /// </summary>
        internal void Export(ZipArchiveCreator zip, string folder, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(folder);
            using (EventLogSession session = new EventLogSession())
            {
                foreach (EventViewerLog log in LogsToExport.Distinct())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    try
                    {
                        session.ExportLogAndMessages(log.ToString(), PathType.LogName, "*", Path.Combine(folder, log + ".evtx"));
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.LogError("Unable to export the event log {0}. Exception: {1}", log, ex);
                    }
                }
            }
            zip.AddDirectory(folder, "EventViewer");
        }

        #endregion Internal Methods
    }
}
