using System;

namespace VideoOS.Diagnostics.Tools.Core.Threading
{
    /// <summary>
    /// One log collection: runs the collectors into the archive.
    /// </summary>
    public class InformationCollectorThreading
    {
        #region Events

#pragma warning disable CS0067
        public event EventHandler OnInformationCollectionCompleted;
#pragma warning restore CS0067

        #endregion Events

        #region Properties

        /// <summary>
        /// The error that ended the collection, or null.
        /// </summary>
        public Exception Exception { get; private set; }

        #endregion Properties

        #region Public Methods

        public void Run()
        {
            throw new NotImplementedException();
        }

        #endregion Public Methods
    }
}
