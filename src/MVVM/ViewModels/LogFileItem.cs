/*
 * View-model row for one log file. Setting Name or DateTime raises a change notification through
 * the base class, so bound views refresh. RowButtons is a plain settable collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels {
    public class LogFileItem : ViewModelBase {
        private string _name;
        private DateTime _dateTime;
        /// <summary>
        /// Assigning a new collection raises no notification. Bound views only see items added to
        /// or removed from the collection they already hold.
        /// </summary>
        public ObservableCollection<Button> RowButtons { get; set; }
        public string Name
        {
            get => _name;
            set {
               _name = value;
               NotifyPropertyChanged("Name");
            }
        }

        public DateTime DateTime
        {
            get => _dateTime;
            set {
                _dateTime = value;
                NotifyPropertyChanged("DateTime");
            }
        }
    }
}
