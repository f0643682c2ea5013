using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// Which process listens on each TCP port, from the Windows IP helper's tables (IPv4 and
    /// IPv6), as netstat -ano shows it. Windows only.
    /// </summary>
    internal static class PortOwners
    {
        #region Private Fields

        private const int AfInet = 2;
        private const int AfInet6 = 23;
        private const int TcpTableOwnerPidListener = 3;
        private const uint ErrorInsufficientBuffer = 122;

        #endregion Private Fields

        #region Native Methods

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern uint GetExtendedTcpTable(IntPtr tcpTable, ref int size, bool sort, int addressFamily, int tableClass, uint reserved);

        #endregion Native Methods

        #region Public Methods

        /// <summary>
        /// The id of the process listening on each port.
        /// </summary>
        public static Dictionary<int, int> GetListenerProcessIds()
        {
            Dictionary<int, int> owners = new Dictionary<int, int>();
            // MIB_TCPROW_OWNER_PID: state, local address, local port, remote address, remote port,
            // owning pid.
            AddListeners(AfInet, 24, 8, 20, owners);
            // MIB_TCP6ROW_OWNER_PID: local address (16 bytes), scope, local port, remote address
            // (16 bytes), scope, remote port, state, owning pid.
            AddListeners(AfInet6, 56, 20, 52, owners);
            return owners;
        }

        #endregion Public Methods

        #region Private Methods

        private static void AddListeners(int addressFamily, int rowSize, int portOffset, int pidOffset, Dictionary<int, int> owners)
        {
            int size = 0;
            uint result = GetExtendedTcpTable(IntPtr.Zero, ref size, false, addressFamily, TcpTableOwnerPidListener, 0);
            while (result == ErrorInsufficientBuffer)
            {
                IntPtr table = Marshal.AllocHGlobal(size);
                try
                {
                    result = GetExtendedTcpTable(table, ref size, false, addressFamily, TcpTableOwnerPidListener, 0);
                    if (result != 0)
                    {
                        continue;
                    }

                    int count = Marshal.ReadInt32(table);
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr row = IntPtr.Add(table, 4 + (i * rowSize));
                        // The port is in network byte order in the low two bytes.
                        int port = Marshal.ReadInt32(row, portOffset);
                        owners[((port & 0xFF) << 8) | ((port >> 8) & 0xFF)] = Marshal.ReadInt32(row, pidOffset);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(table);
                }
            }
        }

        #endregion Private Methods
    }
}
