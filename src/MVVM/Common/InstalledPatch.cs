/*
 * Describes one installed patch by product name, patch, version and install date, each kept as a
 * string. Setters store the value and call NotifyPropertyChanged with the property's name on every
 * assignment.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class InstalledPatch : ViewModelBase
    {
        #region public properties
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; NotifyPropertyChanged("ProductName"); }
        }
        public string Patch
        {
            get { return _patch; }
            set { _patch = value; NotifyPropertyChanged("Patch"); }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; NotifyPropertyChanged("Version"); }
        }
        /// <summary>
        /// InstallDate is text, so no date parsing or format check takes place in this class.
        /// </summary>
        public string InstallDate
        {
            get { return _installDate; }
            set { _installDate = value; NotifyPropertyChanged("InstallDate"); }
        }
        #endregion

        #region fields
        private string _productName;
        private string _patch;
        private string _version;
        private string _installDate;
        #endregion
    }
}
