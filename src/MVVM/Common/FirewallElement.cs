/*
 * Holds a firewall entry's name, port, protocol and enabled state, all as strings, and calls
 * NotifyPropertyChanged with the property's name after each assignment.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class FirewallElement : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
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

        /// <summary>
        /// IsEnabled is a string, not a bool, so it holds whatever text the caller assigns rather
        /// than true or false.
        /// </summary>
        public string IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; NotifyPropertyChanged("IsEnabled"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _port;
        private string _protocol;
        private string _isEnabled;
        #endregion


    }
}
