/*
 * Collects and tests the sites held in GlobalSystemData, and separately adds upgrade prerequisite
 * tests to the first site. Both methods stop early on the one cancellation token given at
 * construction. Run must come before RunPrerequisitesCheck, because only Run gives a site its
 * TestCollection.
 */
using System;
using System.Linq;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Collectors;
using VideoOS.Diagnostics.Tools.Core.Tests;

namespace VideoOS.Diagnostics.Tools.Core.Threading
{
    /// <summary>
    /// Collects the system configuration of the sites in GlobalSystemData and runs their tests.
    /// </summary>
    public class SystemConfigurationThreading
    {
        #region Nested Types

        public class SiteInformationAvailableEventArgs : EventArgs
        {
            public string SiteName { get; set; }
        }

        #endregion Nested Types

        #region Private Fields

        private readonly CancellationToken _cancellationToken;

        #endregion Private Fields

        #region Constructors

        public SystemConfigurationThreading(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised once a site's configuration is complete.
        /// </summary>
        public event EventHandler<SiteInformationAvailableEventArgs> OnSiteInformationAvailable;

        #endregion Events

        #region Public Methods

        public void Run()
        {
            foreach (var site in GlobalSystemData.Instance)
            {
                if (!SystemConfigurationCollector.Collect(site.Value, _cancellationToken))
                {
                    // A failed or cancelled collection ends the whole run. Later sites are neither
                    // collected nor tested, and no event is raised for them.
                    return;
                }
                TestManager.Instance.RunTests(site.Value);
                // Built after RunTests, from TestManager's AvailableTests. It replaces any earlier
                // collection of the site, so tests added to that one before are no longer reached
                // through the site.
                site.Value.TestCollection = new TestCollection(TestManager.Instance.AvailableTests);
                OnSiteInformationAvailable?.Invoke(this, new SiteInformationAvailableEventArgs { SiteName = site.Key.Name });
            }
        }

        /// <summary>
        /// Fills the first site's TestCollection with the prerequisite tests of an upgrade to the
        /// target version and the port test.
        /// </summary>
        public void RunPrerequisitesCheck(VideoOSVersion target)
        {
            // Needs at least one site whose TestCollection is set. With no site, FirstOrDefault
            // gives a default pair whose Value is null.
            TestCollection tests = GlobalSystemData.Instance.FirstOrDefault().Value.TestCollection;

            InstalledVersionTest versionTest = new InstalledVersionTest();
            versionTest.Run(target);
            tests.Add(versionTest);
            // A test already run is kept even if the cancel came during it. Only the tests after
            // it are skipped.
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            ServiceAccountTest accountTest = new ServiceAccountTest();
            accountTest.Run();
            tests.Add(accountTest);
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // A cancelled port test is left out rather than shown half done.
            AvailablePortsTest portsTest = new AvailablePortsTest();
            portsTest.Run(_cancellationToken);
            if (!_cancellationToken.IsCancellationRequested)
            {
                tests.Add(portsTest);
            }
        }

        #endregion Public Methods
    }
}
