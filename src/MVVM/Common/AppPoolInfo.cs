/*
 * Holds an application pool's name and identity for display; each setter stores the value and
 * calls NotifyPropertyChanged with the property's name, even when the value is unchanged.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class AppPoolInfo : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        public string Identity
        {
            get { return _identity; }
            set { _identity = value; NotifyPropertyChanged("Identity"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _identity;
        #endregion
    }
}
