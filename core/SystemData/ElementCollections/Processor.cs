/*
 * The processor section, with every count and reading held as text as ProcessorCollector formats
 * it. Every value except CodeName and Generation stays null when WMI finds no processor.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// CodeName and Generation are ResourceList.NotAvailable when they cannot be told.
    /// </summary>
    public class Processor
    {
        public string Name { get; set; }
        public string CodeName { get; set; }
        public string Generation { get; set; }
        /// <summary>
        /// The number of Win32_Processor objects found.
        /// </summary>
        public string PhysicalProcessorCount { get; set; }
        /// <summary>
        /// Summed over all processors, while the core counts come from the first one only.
        /// </summary>
        public string NumberOfLogicalProcessors { get; set; }
        public string CpuUsage { get; set; }
        public string LastError { get; set; }
        /// <summary>
        /// The clock speed with " MHz" appended, for example "2400 MHz".
        /// </summary>
        public string Speed { get; set; }
        public string NumberOfCores { get; set; }
        public string NumberOfEnabledCores { get; set; }
    }
}
