using System;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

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
            // Names are qualified here so that this method needs no using of its own.
            foreach (var site in SystemData.GlobalSystemData.Instance)
            {
                if (!SystemData.Collectors.SystemConfigurationCollector.Collect(site.Value, _cancellationToken))
                {
                    return;
                }
                Managers.TestManager.Instance.RunTests(site.Value);
                site.Value.TestCollection = new Collections.TestCollection(Managers.TestManager.Instance.AvailableTests);
                OnSiteInformationAvailable?.Invoke(this, new SiteInformationAvailableEventArgs { SiteName = site.Key.Name });
            }
        }

        /// <summary>
        /// Fills the first site's TestCollection with the prerequisite tests of an upgrade to the
        /// target version and the port test.
        /// </summary>
        public void RunPrerequisitesCheck(VideoOSVersion target)
        {
            Collections.TestCollection tests = System.Linq.Enumerable.FirstOrDefault(SystemData.GlobalSystemData.Instance).Value.TestCollection;

            Tests.InstalledVersionTest versionTest = new Tests.InstalledVersionTest();
            versionTest.Run(target);
            tests.Add(versionTest);
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            Tests.ServiceAccountTest accountTest = new Tests.ServiceAccountTest();
            accountTest.Run();
            tests.Add(accountTest);
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // A cancelled port test is left out rather than shown half done.
            Tests.AvailablePortsTest portsTest = new Tests.AvailablePortsTest();
            portsTest.Run(_cancellationToken);
            if (!_cancellationToken.IsCancellationRequested)
            {
                tests.Add(portsTest);
            }
        }

        #endregion Public Methods
    }
}
