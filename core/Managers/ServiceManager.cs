using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The product's Windows services: those whose executable lies in a product folder.
    /// </summary>
    public static class ServiceManager
    {
        #region Private Fields

        /// <summary>
        /// How long a service may take to stop or start.
        /// </summary>
        private static readonly TimeSpan _statusTimeout = TimeSpan.FromMinutes(2);

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// The service run by the executable, or null.
        /// </summary>
        public static ServiceController GetControllerByExe(string exeName)
        {
            return ServiceController.GetServices().FirstOrDefault(service =>
                string.Equals(Path.GetFileName(RegistryHelper.GetServiceExecutablePath(service.ServiceName)), exeName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Each installed product service with its configuration file, the executable's name with
        /// ".config" beside it; a service without one is left out.
        /// </summary>
        public static Dictionary<ServiceController, ConfigFile> GetVideoOSServiceAndConfigurationFile()
        {
            Dictionary<ServiceController, ConfigFile> services = new Dictionary<ServiceController, ConfigFile>();
            foreach (ServiceController service in ServiceController.GetServices())
            {
                string executable = RegistryHelper.GetServiceExecutablePath(service.ServiceName);
                if (RegistryHelper.IsInProductFolder(executable) && File.Exists(executable + ".config"))
                {
                    services.Add(service, new ConfigFile { FileName = executable + ".config", VMSComponentType = ComponentType.Service });
                }
            }
            return services;
        }

        /// <summary>
        /// Stops the service and waits until it has stopped; false when it did not.
        /// </summary>
        public static bool StopService(ServiceController service)
        {
            try
            {
                service.Refresh();
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                }
                service.WaitForStatus(ServiceControllerStatus.Stopped, _statusTimeout);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to stop the service {0}. Exception: {1}", service.ServiceName, ex);
                return false;
            }
        }

        /// <summary>
        /// Starts the service and waits until it runs; false when it did not.
        /// </summary>
        public static bool StartService(ServiceController service)
        {
            try
            {
                service.Refresh();
                if (service.Status != ServiceControllerStatus.Running)
                {
                    service.Start();
                }
                service.WaitForStatus(ServiceControllerStatus.Running, _statusTimeout);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to start the service {0}. Exception: {1}", service.ServiceName, ex);
                return false;
            }
        }

        #endregion Public Methods
    }
}
