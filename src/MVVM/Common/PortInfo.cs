/*
 * Pairs a service name with a port and protocol, kept as strings for display. Every setter stores
 * the value and then calls NotifyPropertyChanged with the property's name, so reassigning the same
 * value still notifies.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class PortInfo : ViewModelBase
    {
        #region public properties
        public string Service
        {
            get { return _service; }
            set { _service = value; NotifyPropertyChanged("Service"); }
        }
        public string Port
        {
            get { return _port; }
            set { _port = value; NotifyPropertyChanged("Port"); }
        }
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; NotifyPropertyChanged("Protocol"); }
        }

        #endregion

        #region fields
        private string _service;
        private string _port;
        private string _protocol;
        #endregion
    }
}
