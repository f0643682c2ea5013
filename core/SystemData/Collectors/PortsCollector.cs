/*
 * Maps the process IDs of the product's services to their display names. It then reads listening
 * TCP connections and UDP endpoints and keeps those whose owning process is in that map, labelled
 * with the service names. AddPorts appends to one shared list and skips repeats of the same
 * service, port and protocol. The result is sorted by service, port number and protocol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The ports the product's running services listen on: the TCP listeners and UDP endpoints
    /// (WMI root\StandardCimv2) whose owning process is one of those services.
    /// </summary>
    internal static class PortsCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            // Services with ProcessId 0 have no running process and are left out. Services that
            // share one process are joined into one label, such as "A, B", since their ports
            // cannot be told apart.
            Dictionary<uint, string> services = ServicesCollector.GetProductServices()
                .Where(service => Convert.ToUInt32(service["ProcessId"]) != 0)
                .GroupBy(service => Convert.ToUInt32(service["ProcessId"]))
                .ToDictionary(group => group.Key, group => string.Join(", ", group.Select(service => WmiReader.Text(service, "DisplayName"))));

            var ports = new List<ServicePort>();
            // State 2 is Listen.
            AddPorts(ports, services, "SELECT LocalPort, OwningProcess FROM MSFT_NetTCPConnection WHERE State = 2", "TCP");
            AddPorts(ports, services, "SELECT LocalPort, OwningProcess FROM MSFT_NetUDPEndpoint", "UDP");

            configuration.Ports = new Ports
            {
                PortsInformation = ports.OrderBy(port => port.Service).ThenBy(port => int.Parse(port.Number)).ThenBy(port => port.Protocol).ToList()
            };
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Each port once per service and protocol, though it listens on several addresses.
        /// </summary>
        private static void AddPorts(List<ServicePort> ports, Dictionary<uint, string> services, string query, string protocol)
        {
            foreach (ManagementBaseObject endpoint in WmiReader.Get(@"root\StandardCimv2", query))
            {
                if (!services.TryGetValue(Convert.ToUInt32(endpoint["OwningProcess"]), out string service))
                {
                    continue;
                }
                string number = WmiReader.Text(endpoint, "LocalPort");
                // The check scans the whole list each time, including the TCP ports added by the
                // first call. Because the protocol is part of the match, a TCP port and a UDP port
                // with the same number both remain.
                if (!ports.Any(port => port.Service == service && port.Number == number && port.Protocol == protocol))
                {
                    ports.Add(new ServicePort { Service = service, Number = number, Protocol = protocol });
                }
            }
        }

        #endregion Private Methods
    }
}
