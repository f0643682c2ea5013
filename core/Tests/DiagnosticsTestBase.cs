using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// A diagnostics test: a rule that one or more collected sections of a site decide. A section
    /// the test needs that holds nothing gives FailedToRun.
    /// </summary>
    public abstract class DiagnosticsTestBase
    {
        #region Constructors

        protected DiagnosticsTestBase(string name)
        {
            Name = name;
        }

        #endregion Constructors

        #region Properties

        public string Name { get; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// The test's result on the site's collected data.
        /// </summary>
        public TestBase Run(SystemConfiguration configuration)
        {
            TestStatus status = Check(configuration, out string message);
            return new TestBase { Name = Name, TestType = TestType.DiagnosticsTest, Result = status, ResultMessage = message };
        }

        #endregion Public Methods

        #region Protected Methods

        protected abstract TestStatus Check(SystemConfiguration configuration, out string message);

        #endregion Protected Methods
    }
}
