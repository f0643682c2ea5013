/*
 * Holds five display strings for a service: name, status, condition, startup type and log-on
 * account. Every setter stores its value and then calls NotifyPropertyChanged with the matching
 * property name, with no equality check, so reassigning the same value still notifies.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class AvailableService : ViewModelBase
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
        public string Condition
        {
            get { return _condition; }
            set { _condition = value; NotifyPropertyChanged("Condition"); }
        }
        /// <summary>
        /// StartupType and LogOnAs are plain strings; no parsing or validation happens here.
        /// </summary>
        public string StartupType
        {
            get { return _startupType; }
            set { _startupType = value; NotifyPropertyChanged("StartupType"); }
        }
        public string LogOnAs
        {
            get { return _logOnAs; }
            set { _logOnAs = value; NotifyPropertyChanged("LogOnAs"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _status;
        private string _condition;
        private string _startupType;
        private string _logOnAs;
        #endregion


    }
}
