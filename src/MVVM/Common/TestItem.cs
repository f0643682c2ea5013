/*
 * Holds one test's name, outcome and message, plus an IsExpanded flag for display. Each setter
 * stores its value and calls NotifyPropertyChanged with the property's name.
 */
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class TestItem : ViewModelBase
    {
        #region public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("Name"); }
        }
        /// <summary>
        /// Result uses the TestStatus enumeration; until assigned it holds that enum's default
        /// value.
        /// </summary>
        public TestStatus Result
        {
            get { return _result; }
            set { _result = value; NotifyPropertyChanged("Result"); }
        }
        /// <summary>
        /// Message is free text and stays null until set.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; NotifyPropertyChanged("Message"); }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); }
        }
        #endregion

        #region fields
        private string _name;
        private TestStatus _result;
        private string _message;
        private bool _isExpanded;
        #endregion
    }
}
