using System;
using VideoOS.Diagnostics.Tools.Core.Logging;

namespace VideoOS.Diagnostics.Tools.Core.Threading
{
    /// <summary>
    /// The one progress and cancel channel between the window and the running work. The window
    /// cancels through Instance; the work listens to Canceled, reached through
    /// UIConsoleManagerService.GetProgressController(), which is this same object.
    /// </summary>
    public sealed class ProgressController
    {
        #region Singleton

        public static ProgressController Instance { get; } = new ProgressController();

        private ProgressController()
        {
        }

        #endregion Singleton

        #region Events

        public event EventHandler<ProgressEventArgs> OnProgressChanged;
        public event EventHandler Canceled;

        #endregion Events

        #region Properties

        /// <summary>
        /// True from a Cancel until the next Reset.
        /// </summary>
        internal bool IsCancelled { get; private set; }

        #endregion Properties

        #region Public Methods

        public void Cancel()
        {
            IsCancelled = true;
            Canceled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts a new run: the cancel of an earlier run no longer counts, and the earlier runs'
        /// Canceled handlers are dropped.
        /// </summary>
        public void Reset()
        {
            IsCancelled = false;
            Canceled = null;
        }

        #endregion Public Methods

        #region Internal Methods

        internal void ChangeProgress(string title, string subTitle)
        {
            OnProgressChanged?.Invoke(this, new ProgressEventArgs { ProgressTitle = title, ProgressSubTitle = subTitle });
        }

        #endregion Internal Methods
    }
}
