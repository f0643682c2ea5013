using System;

namespace VideoOS.Diagnostics.Tools.Core.Logging
{
    /// <summary>
    /// The two lines of the loading page; a null line clears it.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public string ProgressTitle { get; set; }
        public string ProgressSubTitle { get; set; }
    }
}
