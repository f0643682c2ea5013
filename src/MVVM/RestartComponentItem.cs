/*
 * View-model row for one component to restart. It notifies bindings when its name or status text
 * changes and holds the component's service, executable, configuration and log-level data.
 */
using System.Collections.Generic;
using System.ServiceProcess;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    public class RestartComponentItem : ViewModelBase
    {

        public RestartComponentItem()
        {
            // Starts with an empty list, so callers can add log items without checking for null.
            LogItems = new List<LogLevelItemMetadata>();
        }

        private string _Name;
        public string Name
        {
            get => _Name;
            // Passes the name explicitly; the CallerMemberName default would produce the same
            // string here.
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        private string _StatusText;
        public string StatusText
        {
            get => _StatusText;
            set { _StatusText = value; NotifyPropertyChanged("StatusText"); }
        }

        public List<LogLevelItemMetadata> LogItems { get; set; }
        public ComponentType ComponentType { get; set; }
        public ServiceController ServiceController { get; set; }
        public string ExeName { get; set; }
        public string ExePath { get; set; }
        public string ConfigurationPath { get; set; }
        public ConfigFile Configuration { get; set; }
        public bool IsIniFile { get; set; }
        /// <summary>
        /// A plain public field, unlike the members above, so setting it raises no change
        /// notification.
        /// </summary>
        public bool Done = false;
    }
}
