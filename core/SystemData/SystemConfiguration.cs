/*
 * Gathers everything read about one site into one object: one property per collected section, plus
 * the results of the tests run on it. Every property but MachineName starts as a new, empty object
 * or list. Code such as the diagnostics tests reads sections like Ports, VideoOSServices and
 * SecurityProducts, so it finds an object rather than null unless a setter put null there.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData
{
    /// <summary>
    /// What is collected about one site, section by section, and the results of the tests run on
    /// it. A new configuration holds empty sections.
    /// </summary>
    public class SystemConfiguration
    {
        #region Constructors

        /// <summary>
        /// MachineName stays null here; the property initializers below still give every section an
        /// empty object.
        /// </summary>
        public SystemConfiguration()
        {
        }

        public SystemConfiguration(string machineName)
        {
            // Initializers run before this body, so the sections are already set when the name is
            // stored.
            MachineName = machineName;
        }

        #endregion Constructors

        #region Properties

        public string MachineName { get; set; }

        public HardwareInformation HardwareInformation { get; set; } = new HardwareInformation();
        public OperatingSystem OperatingSystem { get; set; } = new OperatingSystem();
        public Processor Processor { get; set; } = new Processor();
        public GraphicsCard GraphicsCard { get; set; } = new GraphicsCard();
        public Domain Domain { get; set; } = new Domain();
        public MicrosoftProducts MicrosoftProducts { get; set; } = new MicrosoftProducts();
        public VideoOSProducts VideoOSProducts { get; set; } = new VideoOSProducts();
        /// <summary>
        /// Patches, plug-ins and drivers are kept as plain lists, not as section objects.
        /// </summary>
        public List<Patch> PatchCollection { get; set; } = new List<Patch>();
        public List<MIPPlugin> MIPPluginCollection { get; set; } = new List<MIPPlugin>();
        public VideoOSServices VideoOSServices { get; set; } = new VideoOSServices();
        public ApplicationPools ApplicationPools { get; set; } = new ApplicationPools();
        public Ports Ports { get; set; } = new Ports();
        public SecurityProducts SecurityProducts { get; set; } = new SecurityProducts();
        public FirewallElements FirewallElements { get; set; } = new FirewallElements();
        public List<Driver> DriverCollection { get; set; } = new List<Driver>();
        public TestCollection TestCollection { get; set; } = new TestCollection();

        #endregion Properties
    }
}
