/*
 * The hardware section: four components of labelled values and two disk lists.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// Every member is created empty, so a section that is never filled is still never null.
    /// </summary>
    public class HardwareInformation
    {
        public HardwareComponent ComputerSystemProduct { get; set; } = new HardwareComponent();
        public HardwareComponent ComputerSystem { get; set; } = new HardwareComponent();
        public HardwareComponent Bios { get; set; } = new HardwareComponent();
        public HardwareComponent Baseboard { get; set; } = new HardwareComponent();
        public List<LogicalDisk> LogicalDisks { get; set; } = new List<LogicalDisk>();
        public List<PhysicalDisk> Disks { get; set; } = new List<PhysicalDisk>();
    }
}
