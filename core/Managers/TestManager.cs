using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.SystemData;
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

        #region Private Fields

        private readonly List<DiagnosticsTestBase> _tests = new List<DiagnosticsTestBase>
        {
            new ProductServicesRunningTest(),
            new ProductServicesStartModeTest(),
            new FirewallPortsTest(),
            new SecurityProductsTest(),
            new ProductVersionsTest()
        };

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The results of the last RunTests, one per test; empty before a run and after Reset.
        /// </summary>
        public List<TestBase> AvailableTests { get; private set; } = new List<TestBase>();

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Runs every diagnostics test on a site's collected data.
        /// </summary>
        public void RunTests(SystemConfiguration configuration)
        {
            AvailableTests = _tests.Select(test => test.Run(configuration)).ToList();
        }

        public void Reset()
        {
            AvailableTests = new List<TestBase>();
        }

        #endregion Public Methods
    }
}
