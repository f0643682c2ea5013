/*
 * Fills a GraphicsCard from the first Win32_VideoController object. The dictionary is filled from
 * the same five properties that the named fields are set from, all read through WmiReader.Text. On
 * a machine with several controllers only one is reported, and with none an empty card is stored.
 */
using System.Management;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The first graphics card from WMI's Win32_VideoController. Only the values the card gives
    /// are kept, so the report shows no empty rows.
    /// </summary>
    internal static class GraphicsCardCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var card = new ElementCollections.GraphicsCard();
            foreach (ManagementBaseObject item in WmiReader.Get(@"root\cimv2", "SELECT Name, AdapterRAM, DriverVersion, VideoProcessor, VideoModeDescription FROM Win32_VideoController"))
            {
                foreach (string property in new[] { "Name", "AdapterRAM", "DriverVersion", "VideoProcessor", "VideoModeDescription" })
                {
                    // A null property gets no dictionary entry at all, while the named fields
                    // below are set for all five.
                    if (item[property] != null)
                    {
                        card.GraphicsCardInformation[property] = WmiReader.Text(item, property);
                    }
                }
                card.Name = WmiReader.Text(item, "Name");
                // AdapterRAM is in bytes.
                card.Ram = WmiReader.Text(item, "AdapterRAM");
                card.DriverVersion = WmiReader.Text(item, "DriverVersion");
                card.VideoProcessor = WmiReader.Text(item, "VideoProcessor");
                card.VideoModeDescription = WmiReader.Text(item, "VideoModeDescription");
                // Leaves the loop after the first controller.
                break;
            }
            configuration.GraphicsCard = card;
        }

        #endregion Public Methods
    }
}
