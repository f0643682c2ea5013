/*
 * A period picker: callers bind DateTimeFrom and DateTimeTo, and the dropdown edits a private view
 * model. Outside changes flow through the property-changed callbacks into the view model's
 * committed and display values. Only the OK button writes the edited values back to the dependency
 * properties. The dropdown closes whenever the control moves on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSDateTimePeriodPicker
    {
        /// <summary>
        /// This picker's last-known screen position; each picker compares against its own.
        /// </summary>
        private Point _oldLocation = new();

        #region Dependency properties

        public static readonly DependencyProperty ShowTimeProperty =
                DependencyProperty.Register("ShowTime", typeof(bool), typeof(VideoOSDateTimePeriodPicker), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTopLabelsProperty =
                DependencyProperty.Register("ShowTopLabels", typeof(bool), typeof(VideoOSDateTimePeriodPicker), new PropertyMetadata(false));

        public static readonly DependencyProperty DateTimeFromProperty =
                DependencyProperty.Register("DateTimeFrom", typeof(DateTime), typeof(VideoOSDateTimePeriodPicker),
                    new PropertyMetadata(default(DateTime), OnChangeDateTimeFrom));

        public static readonly DependencyProperty DateTimeToProperty =
                DependencyProperty.Register("DateTimeTo", typeof(DateTime), typeof(VideoOSDateTimePeriodPicker),
                    new PropertyMetadata(default(DateTime), OnChangeDateTimeTo));
        #endregion

        /// <summary>
        /// Each picker owns its own view model, which becomes its DataContext, so edits in one
        /// dropdown never reach another picker.
        /// </summary>
        private DateTimePeriodPickerVewModel _viewModel = new();

        public VideoOSDateTimePeriodPicker()
        {
            InitializeComponent();
            DataContext = _viewModel;

            // LayoutUpdated fires after every layout pass, which gives the move check below a
            // frequent chance to run.
            MainControl.LayoutUpdated += MainControl_LayoutUpdated;
        }

        private void MainControl_LayoutUpdated(object sender, System.EventArgs e)
        {
            // PointToScreen needs the control to be on screen, so the position is only read when
            // it is loaded and visible.
            if (MainControl.IsLoaded && MainControl.IsVisible)
            {
                // _oldLocation starts at (0,0), so the first qualifying pass closes the popup
                // unless the control sits at the screen origin.
                if (MainControl.PointToScreen(new Point()) != _oldLocation)
                {
                    // Any on-screen move, such as a dragged window or a scroll, closes the
                    // dropdown.
                    PopupDropdown.IsOpen = false;
                }

                // The position is stored after the comparison, so the next pass compares against
                // the location from this pass.
                _oldLocation = MainControl.PointToScreen(new Point());

            }
        }

        public bool ShowTime
        {
            get => (bool)GetValue(ShowTimeProperty);
            set => SetValue(ShowTimeProperty, value);
        }

        public bool ShowTopLabels
        {
            get => (bool)GetValue(ShowTopLabelsProperty);
            set => SetValue(ShowTopLabelsProperty, value);
        }

        public DateTime DateTimeFrom
        {
            get { return (DateTime)GetValue(DateTimeFromProperty); }
            set { SetValue(DateTimeFromProperty, value); }
        }
        #region static properties managing
        private static void OnChangeDateTimeFrom(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as VideoOSDateTimePeriodPicker)?.OnChangeDateTimeFrom(e);
        }

        #endregion

        public DateTime DateTimeTo
        {
            get { return (DateTime)GetValue(DateTimeToProperty); }
            set { SetValue(DateTimeToProperty, value); }
        }

        #region static properties managing
        private static void OnChangeDateTimeTo(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as VideoOSDateTimePeriodPicker)?.OnChangeDateTimeTo(e);
        }
        #endregion
        private void OnChangeDateTimeFrom(DependencyPropertyChangedEventArgs e)
        {
            // An outside change overwrites both the working and the display value, discarding any
            // uncommitted edit in the dropdown.
            _viewModel.DateTimeFrom = (DateTime)e.NewValue;
            _viewModel.DisplayDateTimeFrom = (DateTime)e.NewValue;
        }

        private void OnChangeDateTimeTo(DependencyPropertyChangedEventArgs e)
        {
            _viewModel.DateTimeTo = (DateTime)e.NewValue;
            _viewModel.DisplayDateTimeTo = (DateTime)e.NewValue;
        }

        #region event handlers

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Committing sets the dependency properties. WPF calls the change callback only when
            // the value differs, and it then copies the same value back into the view model.
            SetValue(DateTimeFromProperty, _viewModel.DateTimeFrom);
            SetValue(DateTimeToProperty, _viewModel.DateTimeTo);
            // The dropdown is closed through the view model rather than through the popup
            // directly.
            _viewModel.IsDropDownOpened = false;
        }

        //remove mouse capture from calendars to allow mouse wheel usage 
        private void Calendar_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // Only calendar day buttons and calendar items give up capture. Capture from any other
            // source is kept.
            var item = e.OriginalSource as UIElement;
            if (item is not CalendarDayButton && item is not CalendarItem)
                return;

            item.ReleaseMouseCapture();
        }
        #endregion


    }
}
