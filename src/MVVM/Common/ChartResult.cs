/*
 * Pairs a name and a result name with an integer count for display. Each setter stores the value
 * and calls NotifyPropertyChanged with its property name; Count accepts any int, including zero or
 * negatives.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class ChartResult : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        public string ResultName
        {
            get { return _resultName; }
            set { _resultName = value; NotifyPropertyChanged("ResultName"); }
        }
        public int Count
        {
            get { return _count; }
            set { _count = value; NotifyPropertyChanged("Count"); }
        }
        #endregion

        #region fields
        private string _name;
        private string _resultName;
        private int _count;
        #endregion


    }
}
