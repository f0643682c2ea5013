/*
 * Describes an installed plugin by name, version and install date, all strings; each setter stores
 * its value and calls NotifyPropertyChanged with the property's name.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class InstalledPlugin : ViewModelBase
    {
        #region public properties
        public string PluginName
        {
            get { return _pluginName; }
            set { _pluginName = value; NotifyPropertyChanged("PluginName"); }
        }
        /// <summary>
        /// Version is plain text; no comparison or parsing is done here.
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; NotifyPropertyChanged("Version"); }
        }
        public string InstallDate
        {
            get { return _installDate; }
            set { _installDate = value; NotifyPropertyChanged("InstallDate"); }
        }
        #endregion

        #region fields
        private string _pluginName;
        private string _version;
        private string _installDate;
        #endregion
    }
}
