using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSTimePicker
    {
        /// <summary>
        /// True in a 24-hour culture; decides whether hours up to 23 or up to 12 may be typed.
        /// </summary>
        private bool _is24Hour;
        #region Dependency properties
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(DateTime), typeof(VideoOSTimePicker));

        public static readonly DependencyProperty ShowSecondsProperty =
            DependencyProperty.Register("ShowSeconds", typeof(bool), typeof(VideoOSTimePicker), new PropertyMetadata(true));
        #endregion public dependency properties

        #region Constructor
        public VideoOSTimePicker()
        {
            InitializeComponent();

            // FindName on the template finds parts only once the template has been applied to the
            // button; before that both lookups fail and the XAML-bound designators remain.
            var template = AMPMToggleButton.Template;
            if (template.FindName("AMDesignator", AMPMToggleButton) is TextBlock amDesignator)
                amDesignator.Text = new DateTime(1, 1, 1, 0, 0, 0).ToString("tt");
            if (template.FindName("PMDesignator", AMPMToggleButton) is TextBlock pmDesignator)
                pmDesignator.Text = new DateTime(1, 1, 1, 23, 0, 0).ToString("tt");
            _is24Hour = new DateTime(1, 1, 1, 23, 0, 0).ToString("t").Contains("23");

        }
        #endregion constructor

        #region Public Properties

        /// <summary>
        ///     DateTime of the object
        /// </summary>
       public DateTime Time
        {
            get => (DateTime)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        /// <summary>
        ///     ShowSeconds
        /// </summary>
        public bool ShowSeconds
        {
            get => (bool)GetValue(ShowSecondsProperty);
            set => SetValue(ShowSecondsProperty, value);
        }
        #endregion public properties

        #region private event handlers

        /// <summary>
        ///     Event handler for Hours input button
        /// </summary>
        private void UpButtonHours_Click(object sender, RoutedEventArgs e)
        {
            // AddHours carries into the date: 23:00 plus one hour becomes 00:00 on the next day.
            SetValue(TimeProperty, Time.AddHours(1));
        }

        /// <summary>
        ///     Event handler for Hours input button
        /// </summary>
        private void DownButtonHours_Click(object sender, RoutedEventArgs e)
        {
            SetValue(TimeProperty, Time.AddHours(-1));
        }

        /// <summary>
        ///    Event handler for hours input text box
        ///     Updates AM/PM designator based on time
        /// </summary>
        private void HoursChanged(object sender, TextChangedEventArgs e)
        {
            // Compared against the en-US designator so the check does not depend on the current
            // culture's AM/PM text.
            var pm = Time.ToString("tt",new CultureInfo("en-US")).ToLower() == "pm" ;

            if (AMPMToggleButton.IsChecked != pm)
                AMPMToggleButton.IsChecked = pm;
        }

        /// <summary>
        ///     Minutes button up event handler
        /// </summary>
        private void UpButtonMinutes(object sender, RoutedEventArgs e)
        {
           SetValue(TimeProperty, Time.AddMinutes(1));
        }

        /// <summary>
        ///     Minutes button down event handler
        /// </summary>
        private void DownButtonMinutes(object sender, RoutedEventArgs e)
        {
            SetValue(TimeProperty, Time.AddMinutes(-1));
        }

        /// <summary>
        ///     Seconds button up event handler
        /// </summary>
        private void UpButtonSeconds(object sender, RoutedEventArgs e)
        {
            SetValue(TimeProperty, Time.AddSeconds(1));
        }

        /// <summary>
        ///     Seconds button down event handler
        /// </summary>
        private void DownButtonSeconds(object sender, RoutedEventArgs e)
        {
            SetValue(TimeProperty, Time.AddSeconds(-1));
        }

        /// <summary>
        ///     Event handler for text preview this will check if the input
        ///     is valid hour
        /// </summary>
        private void TextBoxHours_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Validates the text as it would read once the typed text replaces the selection.
            // Example: "1" with "5" typed after it becomes "15", refused in 12-hour mode because
            // 15 > 12.
            var value = TextBoxHours.Text.Remove(TextBoxHours.SelectionStart, TextBoxHours.SelectionLength).Insert(TextBoxHours.SelectionStart, e.Text);

            if (Int32.TryParse(value, out var hour))
                e.Handled = Regex.IsMatch(e.Text, "[^0-9]+") || value.Length > 2 || (hour > 23 && _is24Hour) || (hour > 12 && !_is24Hour);
            else
                e.Handled = true;
        }

        /// <summary>
        ///     Handler for preview text paste
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //Disable text pasting
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Spaces are blocked by key because PreviewTextInput does not see them in a TextBox.
            e.Handled = e.Key == Key.Space;
        }

        /// <summary>
        ///     Event handler for minutes and seconds text preview.
        /// </summary>
        private void TextBoxMinutesSeconds_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textbox = sender as TextBox;
            // Same rule for minutes and seconds: at most two digits and at most 59, counted once
            // the typed text replaces the selection.
            var value = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength).Insert(textbox.SelectionStart, e.Text);

            if (Int32.TryParse(value, out var min))
                e.Handled = Regex.IsMatch(e.Text, "[^0-9]+") || value.Length > 2 || min > 59;
            else
                e.Handled = true;

        }

        /// <summary>
        ///     Event handler for AM/PM toggle button
        ///     toggle between 12 and 24 hours and update
        ///     time accordingly.
        /// </summary>
        private void AMPMToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked has already flipped when Click runs, so checked means the time is moving
            // from AM to PM.
            if (AMPMToggleButton.IsChecked == true)
                SetValue(TimeProperty, Time.AddHours(12));
            else
                SetValue(TimeProperty, Time.AddHours(-12));
        }

        /// <summary>
        ///     Event handler for hours input text box loosing focus
        ///     Update the Time according to textbox value
        ///     Also update frame time.
        /// </summary>
        private void TextBoxHours_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Int32.TryParse(TextBoxHours.Text, out var hour))
            {
                var pm = Time.ToString("tt",new CultureInfo("en-US")).ToLower() == "pm";

                // In 12-hour mode the typed hour is read within the current half of the day:
                // typing 3 while the time is PM gives 15, and 12 while it is AM gives 0.
                if (!_is24Hour && pm && hour < 12)
                    hour += 12;
                else if (!_is24Hour && !pm && hour == 12)
                    hour = 0;

                var time = Time;
                SetValue(TimeProperty, new DateTime(time.Year, time.Month, time.Day, hour, time.Minute, time.Second));
            }

            // Resynchronises the toggle with the stored time, whether or not the text parsed.
            AMPMToggleButton.IsChecked = Time.ToString("tt",new CultureInfo("en-US")).ToLower() == "pm";
        }

        /// <summary>
        ///     Event handler for minutes input text box loosing focus
        /// </summary>
        private void TextBoxMinutes_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Int32.TryParse(TextBoxMinutes.Text, out var min))
            {
                var time = Time;
                // The typed value is limited to 0–59 by input filtering, so it fits the DateTime
                // constructor.
                SetValue(TimeProperty, new DateTime(time.Year, time.Month, time.Day, time.Hour, min, time.Second));
            }
        }

        /// <summary>
        ///     Event handler for seconds input text box loosing focus
        /// </summary>
        private void TextBoxSeconds_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Int32.TryParse(TextBoxSeconds.Text, out var sec))
            {
                var time = Time;
                SetValue(TimeProperty, new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, sec));
            }

        }

        #endregion
    }
}
