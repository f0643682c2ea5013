/*
 * Holds the working state of a date and time period picker: committed From and To values, separate
 * display copies, whether the dropdown is open, and an error flag. Setting either end re-evaluates
 * the error flag, so it always reflects the latest pair. The constructor reads the current
 * culture's AM and PM designators and its clock style once, and they are not refreshed if the
 * culture changes later.
 */
using System;
using System.Linq;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class DateTimePeriodPickerVewModel : ViewModelBase
    {
        private DateTime _dateTimeFrom;
        private DateTime _dateTimeTo;
        private DateTime _DisplayDateTimeFrom;
        private DateTime _DisplayDateTimeTo;
        private bool _IsDropDownOpened;
        private bool _InErrorState;

        public DateTimePeriodPickerVewModel()
        {
            // Formatting midnight with "tt" yields the current culture's AM designator, and
            // formatting 23:00 yields its PM designator.
            AMDesignator = new DateTime(1, 1, 1, 0, 0, 0).ToString("tt");
            PMDesignator = new DateTime(1, 1, 1, 23, 0, 0).ToString("tt");
            // Detects a 24-hour culture from the short time pattern: where 23:00 formats as "11:00
            // PM", no "23" appears and the result is false.
            Is24Hour = new DateTime(1, 1, 1, 23, 0, 0).ToString("t").Contains("23");
        }

        public DateTime DateTimeFrom
        {
            get => _dateTimeFrom;
            set
            {
                _dateTimeFrom = value;
                NotifyPropertyChanged("DateTimeFrom");
                // The check runs after the store, so equal ends are not an error. Setting From
                // while To is still default(DateTime), year 1, flags the state until To is set.
                InErrorState = DateTimeFrom > DateTimeTo;
            }
        }

        public DateTime DateTimeTo
        {
            get => _dateTimeTo;
            set
            {
                _dateTimeTo = value;
                NotifyPropertyChanged("DateTimeTo");
                InErrorState = DateTimeFrom > DateTimeTo;
            }
        }

        public DateTime DisplayDateTimeFrom
        {
            get => _DisplayDateTimeFrom;
            set
            {
                _DisplayDateTimeFrom = value;
                // Unlike IsDropDownOpened and InErrorState, the display properties notify on every
                // set, even when the value is unchanged.
                NotifyPropertyChanged("DisplayDateTimeFrom");
            }
        }

        public DateTime DisplayDateTimeTo
        {
            get => _DisplayDateTimeTo;
            set
            {
                _DisplayDateTimeTo = value;
                NotifyPropertyChanged("DisplayDateTimeTo");
            }
        }

        public bool IsDropDownOpened
        {
            get => _IsDropDownOpened;
            set
            {
                if (_IsDropDownOpened!=value)
                {
                    _IsDropDownOpened = value;
                    NotifyPropertyChanged("IsDropDownOpened");
                }
            }
        }

        public bool InErrorState
        {
            get => _InErrorState;
            set
            {
                // The equality guard raises InErrorState only when it actually flips, not on every
                // From or To edit.
                if (_InErrorState != value)
                {
                    _InErrorState = value;
                    NotifyPropertyChanged("InErrorState");
                }
            }
        }

        public string AMDesignator
        {
            get;
            set;
        }

        public string PMDesignator
        {
            get;
            set;
        }

        public bool Is24Hour
        {
            get;
            set;
        }
    }
}
