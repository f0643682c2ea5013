using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Whether every installed component is older than the version of the upgrade, so that no
    /// component would be taken to the same or an older version. The installed components come
    /// from ProductDetails, on Windows only.
    /// </summary>
    public class InstalledVersionTest : TestBase
    {
        #region Constructors

        public InstalledVersionTest()
        {
            Name = "Installed version";
            TestType = TestType.PrerequisiteTest;
        }

        #endregion Constructors

        #region Public Methods

        public void Run(VideoOSVersion target)
        {
            try
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    Result = TestStatus.FailedToRun;
                    ResultMessage = "The installed versions are read from the Windows registry.";
                    return;
                }

                // The version list names a version as the year's two digits before 'R' and the
                // release after it: V23R2 is 23.2.
                string name = target.ToString();
                Version targetVersion = new Version(int.Parse(name.Substring(name.IndexOf('R') - 2, 2)), int.Parse(name.Substring(name.IndexOf('R') + 1, 1)));

                ProductDetails.LoadInstalledProducts();
                List<ProductInstallProperties> notOlder = ProductDetails.InstallProperties
                    .Where(product => new Version(product.Version.Major, product.Version.Minor) >= targetVersion)
                    .ToList();

                Result = notOlder.Count == 0 ? TestStatus.Passed : TestStatus.Failed;
                ResultMessage = notOlder.Count == 0
                    ? string.Format("Every installed component is older than {0}.", targetVersion)
                    : string.Format("Installed at {0} or newer: {1}.", targetVersion, string.Join(", ", notOlder.Select(product => product.DisplayName + " (" + product.Version + ")")));
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run the installed version test. Error {0}", ex);
                Result = TestStatus.FailedToRun;
                ResultMessage = ex.Message;
            }
        }

        #endregion Public Methods
    }
}
