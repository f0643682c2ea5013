using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The processor from WMI's Win32_Processor, one object per physical processor; the first one
    /// describes them all, and the logical processors are counted over all of them.
    /// </summary>
    internal static class ProcessorCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var processor = new ElementCollections.Processor();
            List<ManagementBaseObject> processors = WmiReader.Get(@"root\cimv2", "SELECT Name, LoadPercentage, LastErrorCode, CurrentClockSpeed, NumberOfCores, NumberOfEnabledCore, NumberOfLogicalProcessors FROM Win32_Processor");
            if (processors.Count > 0)
            {
                ManagementBaseObject first = processors[0];
                string lastError = WmiReader.Text(first, "LastErrorCode");
                processor.Name = WmiReader.Text(first, "Name").Trim();
                processor.CpuUsage = WmiReader.Text(first, "LoadPercentage");
                processor.LastError = lastError.Length == 0 ? ResourceList.NotAvailable : lastError;
                processor.Speed = WmiReader.Text(first, "CurrentClockSpeed") + " MHz";
                processor.NumberOfCores = WmiReader.Text(first, "NumberOfCores");
                processor.NumberOfEnabledCores = WmiReader.Text(first, "NumberOfEnabledCore");
                processor.NumberOfLogicalProcessors = processors.Sum(item => Convert.ToInt32(item["NumberOfLogicalProcessors"])).ToString();
                processor.PhysicalProcessorCount = processors.Count.ToString();
            }
            // WMI tells neither the code name nor the generation of a processor.
            processor.CodeName = ResourceList.NotAvailable;
            processor.Generation = ResourceList.NotAvailable;
            configuration.Processor = processor;
        }

        #endregion Public Methods
    }
}
