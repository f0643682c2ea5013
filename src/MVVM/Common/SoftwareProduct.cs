/*
 * Holds a software product's name, version and release as strings for display. Each setter stores
 * the value and then calls NotifyPropertyChanged with the property's name; no version parsing or
 * validation happens here.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class SoftwareProduct : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; NotifyPropertyChanged("Version"); }
        }
        public string Release
        {
            get { return _release; }
            set { _release = value; NotifyPropertyChanged("Release"); }
        }
        #endregion

        #region private fields
        private string _name;
        private string _version;
        private string _release;
        #endregion
    }
}
