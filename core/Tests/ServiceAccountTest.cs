using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Whether the tool runs under the same user as the product's services (the services whose
    /// program is under IOResources.ProductInstallPath), as the version dialog asks. The services
    /// are read through WMI, on Windows only.
    /// </summary>
    public class ServiceAccountTest : TestBase
    {
        #region Constructors

        public ServiceAccountTest()
        {
            Name = "User account";
            TestType = TestType.PrerequisiteTest;
        }

        #endregion Constructors

        #region Public Methods

        public void Run()
        {
            try
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    Result = TestStatus.FailedToRun;
                    ResultMessage = "The services are read through WMI, on Windows only.";
                    return;
                }

                string user = Environment.UserDomainName + "\\" + Environment.UserName;
                int services = 0;
                List<string> otherAccounts = new List<string>();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, StartName, PathName FROM Win32_Service"))
                using (ManagementObjectCollection found = searcher.Get())
                {
                    foreach (ManagementBaseObject service in found)
                    {
                        string path = service["PathName"] as string;
                        if (path == null || path.IndexOf(IOResources.ProductInstallPath, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            continue;
                        }

                        services++;
                        string account = service["StartName"] as string;
                        if (!string.Equals(account, user, StringComparison.OrdinalIgnoreCase))
                        {
                            otherAccounts.Add(service["Name"] + " (" + account + ")");
                        }
                    }
                }

                Result = otherAccounts.Count == 0 ? TestStatus.Passed : TestStatus.Warning;
                ResultMessage = otherAccounts.Count == 0
                    ? string.Format("The tool runs as {0}; {1} services of the product run as the same user.", user, services)
                    : string.Format("The tool runs as {0}; services under another user: {1}.", user, string.Join(", ", otherAccounts));
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run the user account test. Error {0}", ex);
                Result = TestStatus.FailedToRun;
                ResultMessage = ex.Message;
            }
        }

        #endregion Public Methods
    }
}
