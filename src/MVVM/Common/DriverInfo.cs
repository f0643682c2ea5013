/*
 * Holds descriptive strings for one device driver entry: display name, address, port, firmware,
 * hardware ID, driver name and device model. Every setter stores its value and then calls
 * NotifyPropertyChanged with the property's name, without checking whether the value changed.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class DriverInfo : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        public string Address
        {
            get { return _address; }
            set { _address = value; NotifyPropertyChanged("Address"); }
        }
        /// <summary>
        /// Port is kept as a string, so any text is accepted and no numeric range is checked here.
        /// </summary>
        public string Port
        {
            get { return _port; }
            set { _port = value; NotifyPropertyChanged("Port"); }
        }
        public string Firmware
        {
            get { return _firmware; }
            set { _firmware = value; NotifyPropertyChanged("Firmware"); }
        }
        /// <summary>
        /// HardwareId is stored exactly as given; this class neither parses nor validates it.
        /// </summary>
        public string HardwareId
        {
            get { return _hardwareId; }
            set { _hardwareId = value; NotifyPropertyChanged("HardwareId"); }
        }
        public string DriverName
        {
            get { return _driverName; }
            set { _driverName = value; NotifyPropertyChanged("DriverName"); }
        }
        public string DeviceModel
        {
            get { return _deviceModel; }
            set { _deviceModel = value; NotifyPropertyChanged("DeviceModel"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _address;
        private string _port;
        private string _firmware;
        private string _hardwareId;
        private string _driverName;
        private string _deviceModel;
        #endregion
    }
}
