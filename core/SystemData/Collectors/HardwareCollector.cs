/*
 * Builds a HardwareInformation from WMI root\cimv2. Four components are read by ReadComponent,
 * each from the first object of its class, as (property, label) keys paired with text values. Then
 * come one LogicalDisk per Win32_LogicalDisk and one PhysicalDisk per Win32_DiskDrive. ReadValue
 * formats memory sizes and BIOS release dates, and ReadableSize formats byte counts through
 * ValueManager. The filled object is stored on the configuration last.
 */
using System;
using System.Collections.Generic;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The machine's hardware from WMI: the computer system product, computer system, BIOS,
    /// baseboard and the logical and physical disks.
    /// </summary>
    internal static class HardwareCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            // In each tuple the first string is the WMI property name and the second the label
            // shown beside it. The order of the tuples is the order of the component's items.
            var hardware = new HardwareInformation
            {
                ComputerSystemProduct = ReadComponent("Win32_ComputerSystemProduct",
                    Tuple.Create("Name", "Name"), Tuple.Create("Vendor", "Vendor"), Tuple.Create("Version", "Version"),
                    Tuple.Create("IdentifyingNumber", "Identifying number"), Tuple.Create("UUID", "UUID")),
                ComputerSystem = ReadComponent("Win32_ComputerSystem",
                    Tuple.Create("Manufacturer", "Manufacturer"), Tuple.Create("Model", "Model"), Tuple.Create("SystemFamily", "System family"),
                    Tuple.Create("SystemType", "System type"), Tuple.Create("TotalPhysicalMemory", "Total physical memory"),
                    Tuple.Create("NumberOfProcessors", "Processors"), Tuple.Create("NumberOfLogicalProcessors", "Logical processors")),
                Bios = ReadComponent("Win32_BIOS",
                    Tuple.Create("Manufacturer", "Manufacturer"), Tuple.Create("Name", "Name"), Tuple.Create("SMBIOSBIOSVersion", "Version"),
                    Tuple.Create("ReleaseDate", "Release date"), Tuple.Create("SerialNumber", "Serial number")),
                Baseboard = ReadComponent("Win32_BaseBoard",
                    Tuple.Create("Manufacturer", "Manufacturer"), Tuple.Create("Product", "Product"), Tuple.Create("Version", "Version"),
                    Tuple.Create("SerialNumber", "Serial number"))
            };

            // Every logical disk is added in the order WMI returns them. Sizes go through
            // ReadableSize, and the other values stay as WMI text.
            foreach (ManagementBaseObject disk in WmiReader.Get(@"root\cimv2", "SELECT DeviceID, Description, FreeSpace, Size, VolumeName FROM Win32_LogicalDisk"))
            {
                hardware.LogicalDisks.Add(new LogicalDisk
                {
                    DeviceID = WmiReader.Text(disk, "DeviceID"),
                    Description = WmiReader.Text(disk, "Description"),
                    FreeSpace = ReadableSize(disk, "FreeSpace"),
                    Size = ReadableSize(disk, "Size"),
                    VolumeName = WmiReader.Text(disk, "VolumeName")
                });
            }

            // Physical drives are listed apart from the volumes on them. Index stays the drive
            // number as text, and Size is formatted like the logical disks' sizes.
            foreach (ManagementBaseObject disk in WmiReader.Get(@"root\cimv2", "SELECT MediaType, Index, InterfaceType, Model, Partitions, Size FROM Win32_DiskDrive"))
            {
                hardware.Disks.Add(new PhysicalDisk
                {
                    MediaType = WmiReader.Text(disk, "MediaType"),
                    Index = WmiReader.Text(disk, "Index"),
                    InterfaceType = WmiReader.Text(disk, "InterfaceType"),
                    Model = WmiReader.Text(disk, "Model"),
                    Partitions = WmiReader.Text(disk, "Partitions"),
                    Size = ReadableSize(disk, "Size")
                });
            }

            configuration.HardwareInformation = hardware;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The first object of the class, one item per key: Item1 the property, Item2 its label.
        /// </summary>
        private static HardwareComponent ReadComponent(string wmiClass, params Tuple<string, string>[] keys)
        {
            var component = new HardwareComponent();
            // SELECT * fetches every property of the class, and the keys then pick which ones
            // become items.
            foreach (ManagementBaseObject item in WmiReader.Get(@"root\cimv2", "SELECT * FROM " + wmiClass))
            {
                foreach (Tuple<string, string> key in keys)
                {
                    // Each key yields one item even when its value is empty, so once an object
                    // exists the component has a row for every label.
                    component.Items.Add(new KeyValuePair<Tuple<string, string>, string>(key, ReadValue(item, key.Item1)));
                }
                // Only the first object is read; with none, the component has no items.
                break;
            }
            return component;
        }

        private static string ReadValue(ManagementBaseObject item, string property)
        {
            // Only two properties need formatting; all others are returned as WMI's text.
            switch (property)
            {
                case "TotalPhysicalMemory":
                    return ReadableSize(item, property);
                case "ReleaseDate":
                    string date = WmiReader.Text(item, property);
                    // ReleaseDate comes in the CIM datetime format, which
                    // ManagementDateTimeConverter parses. An empty value is passed through so that
                    // the parser is never called on it.
                    return date.Length == 0 ? date : ManagementDateTimeConverter.ToDateTime(date).ToShortDateString();
                default:
                    return WmiReader.Text(item, property);
            }
        }

        /// <summary>
        /// A size in bytes in a readable unit; empty when there is none, as for a drive with no
        /// medium.
        /// </summary>
        private static string ReadableSize(ManagementBaseObject item, string property)
        {
            // A null property gives an empty string. Otherwise the number, such as a UInt64 byte
            // count, is converted to double and handed to ValueManager.
            return item[property] == null ? string.Empty : ValueManager.ConvertToReadableUnitString(Convert.ToDouble(item[property]));
        }

        #endregion Private Methods
    }
}
