using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The Windows event logs exported for a log collection.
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
    }
}
