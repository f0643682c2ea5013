/*
 * Reads the first Win32_ComputerSystem object through WmiReader, puts four of its properties as
 * text into the Domain's DomainInformation dictionary, and sets the named fields from those texts.
 * The role number is turned into a name through _roles. If WMI returns no object, an empty Domain
 * is stored.
 */
using System;
using System.Management;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The domain, the signed-in user, the machine and its role, from WMI's Win32_ComputerSystem.
    /// </summary>
    internal static class DomainCollector
    {
        #region Private Fields

        /// <summary>
        /// The names of the DomainRole values 0 to 5.
        /// </summary>
        private static readonly string[] _roles =
        {
            "Standalone workstation", "Member workstation", "Standalone server", "Member server", "Backup domain controller", "Primary domain controller"
        };

        #endregion Private Fields

        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var domain = new ElementCollections.Domain();
            foreach (ManagementBaseObject item in WmiReader.Get(@"root\cimv2", "SELECT Domain, UserName, Name, DomainRole FROM Win32_ComputerSystem"))
            {
                foreach (string property in new[] { "Domain", "UserName", "Name", "DomainRole" })
                {
                    domain.DomainInformation[property] = WmiReader.Text(item, property);
                }
                // Convert.ToInt32 turns a null DomainRole into 0, which reads as the first role
                // name.
                int role = Convert.ToInt32(item["DomainRole"]);
                domain.Name = domain.DomainInformation["Domain"];
                domain.CurrentUser = domain.DomainInformation["UserName"];
                domain.MachineName = domain.DomainInformation["Name"];
                // A DomainRole of 3 gives "Member server"; a value outside 0 to 5, such as 7,
                // keeps its own text "7".
                domain.Role = role >= 0 && role < _roles.Length ? _roles[role] : domain.DomainInformation["DomainRole"];
                // Only the first object is used.
                break;
            }
            configuration.Domain = domain;
        }

        #endregion Public Methods
    }
}
