/*
 * Carries one captured debug message with its timestamp, process name and process ID, plus an
 * IsExpanded flag for display. Each setter stores its value and calls NotifyPropertyChanged with
 * the property name.
 */
using System;

namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    public class DebugOutput : ViewModelBase
    {
        private bool _isExpanded;
        private DateTime _timestamp;
        private string _message;
        private string _processName;
        private int _processID;

        /// <summary>
        /// Leaves every field at its default: null strings, the default DateTime, process ID 0 and
        /// IsExpanded false.
        /// </summary>
        public DebugOutput()
        { }

        /// <summary>
        /// Assigns through the properties, so each of the four values raises its own change
        /// notification; IsExpanded stays false.
        /// </summary>
        public DebugOutput(DateTime timestamp, string process, int processID, string message) 
        {
            Timestamp = timestamp;
            ProcessName = process;
            ProcessID = processID;
            Message = message;
        }

        #region public properties
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; NotifyPropertyChanged("Timestamp"); }
        }
        public string ProcessName
        {
            get { return _processName; }
            set { _processName = value; NotifyPropertyChanged("ProcessName"); }
        }
        public int ProcessID
        {
            get { return _processID; }
            set { _processID = value; NotifyPropertyChanged("ProcessID"); }
        }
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
    }
}
