using System;
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Tests;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The diagnostics tests and their results of the last run.
    /// </summary>
    public sealed class TestManager
    {
        #region Singleton

        public static TestManager Instance { get; } = new TestManager();

        private TestManager()
        {
        }

        #endregion Singleton

        #region Properties

        public List<TestBase> AvailableTests
        {
            get { throw new NotImplementedException(); }
        }

        #endregion Properties

        #region Public Methods

        public void Reset()
        {
            throw new NotImplementedException();
        }

        #endregion Public Methods
    }
}
