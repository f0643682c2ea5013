using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.SystemData.Collectors;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Whether the tool runs under the same user as the product's services (those of
    /// ServicesCollector.GetProductServices), as the version dialog asks. The services are read
    /// through WMI, on Windows only.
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

                // Compared case-insensitively with each StartName, so a StartName written in
                // another form, such as "LocalSystem" or one starting ".\", does not match.
                string user = Environment.UserDomainName + "\\" + Environment.UserName;
                int services = 0;
                List<string> otherAccounts = new List<string>();
                foreach (ManagementBaseObject service in ServicesCollector.GetProductServices())
                {
                    services++;
                    // as string gives null when StartName is missing or not a string; null never
                    // equals user, so that service is listed with an empty account, as "Name ()".
                    string account = service["StartName"] as string;
                    if (!string.Equals(account, user, StringComparison.OrdinalIgnoreCase))
                    {
                        otherAccounts.Add(service["DisplayName"] + " (" + account + ")");
                    }
                }

                // No services at all also passes, with a count of 0 in the message.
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
