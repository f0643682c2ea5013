using System;
using System.Globalization;
using VideoOS.Diagnostics.Tools.Core.Threading;

namespace VideoOS.Diagnostics.Tools.Core.Services
{
    /// <summary>
    /// Routes the work's progress to the console in a command-line run and to the loading page
    /// otherwise.
    /// </summary>
    public sealed class UIConsoleManagerService
    {
        #region Singleton

        public static UIConsoleManagerService Instance { get; } = new UIConsoleManagerService();

        private UIConsoleManagerService()
        {
        }

        #endregion Singleton

        #region Properties

        public bool IsCommandLine { get; set; }

        #endregion Properties

        #region Public Methods

        public ProgressController GetProgressController()
        {
            return ProgressController.Instance;
        }

        /// <summary>
        /// Whether the current run was cancelled; false after a run that was not.
        /// </summary>
        public bool? GetIsCancelled()
        {
            return ProgressController.Instance.IsCancelled;
        }

        /// <summary>
        /// Shows a message with its progress in percent; a negative progress shows none. In the
        /// window the message is the loading page's title and the progress its subtitle, and an
        /// empty message clears both.
        /// </summary>
        public void SetMessage(string message, double progress)
        {
            string progressText = progress < 0 ? null : progress.ToString("0", CultureInfo.InvariantCulture) + " %";
            if (IsCommandLine)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    Console.WriteLine(progressText == null ? message : message + " " + progressText);
                }
            }
            else
            {
                ProgressController.Instance.ChangeProgress(string.IsNullOrEmpty(message) ? null : message, progressText);
            }
        }

        #endregion Public Methods
    }
}
