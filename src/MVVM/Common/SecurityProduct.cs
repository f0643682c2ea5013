/*
 * Holds a security product's name, status and update status as strings. Each setter stores its
 * value and calls NotifyPropertyChanged with the property's name, without comparing against the
 * old value, so repeated assignments still raise notifications.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class SecurityProduct : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("Status"); }
        }
        public string UpdateStatus
        {
            get { return _updateStatus; }
            set { _updateStatus = value; NotifyPropertyChanged("UpdateStatus"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _status;
        private string _updateStatus;
        #endregion
    }
}
