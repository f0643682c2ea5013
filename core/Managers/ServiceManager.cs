using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The product's Windows services.
    /// </summary>
    public static class ServiceManager
    {
        /// <summary>
        /// The service run by the executable, or null.
        /// </summary>
        public static ServiceController GetControllerByExe(string exeName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each installed product service with its configuration file.
        /// </summary>
        public static Dictionary<ServiceController, ConfigFile> GetVideoOSServiceAndConfigurationFile()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops the service and waits until it has stopped; false when it did not.
        /// </summary>
        public static bool StopService(ServiceController service)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts the service and waits until it runs; false when it did not.
        /// </summary>
        public static bool StartService(ServiceController service)
        {
            throw new NotImplementedException();
        }
    }
}
