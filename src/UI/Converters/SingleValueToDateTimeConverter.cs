using System;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Converter between single value integer to date time value and viceversa
    /// </summary>
    /// <seealso cref="IValueConverter" />
    internal class SingleValueToDateTimeConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last DateTime seen by Convert, so ConvertBack can rebuild a full value when
        /// only one part is edited. One instance shared by several bindings shares this field, so
        /// each part should use its own instance.
        /// </summary>
        private DateTime originalDateTime;
        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="T:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="T:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a string. Any other type throws an InvalidCastException, which
            // is not caught here.
            var formatParameter = (string)parameter;

            if (formatParameter != null)
            {
                // Stored before any formatting so the date, hour, minute and second parts all
                // start from the same value. A null or non-DateTime value throws here.
                originalDateTime = (DateTime) value;
                // The date part goes back unformatted so a date picker can bind to the DateTime
                // itself.
                if (formatParameter.ToLower() == "date" )
                    return value;

                if (formatParameter.ToLower() == "hh")
                {
                    // Picks a 24-hour or 12-hour format from the current culture's short time
                    // pattern. For example, 23:00 prints as "23:00" in a 24-hour culture and gives
                    // "HH", but prints as "11:00 PM" elsewhere and gives "hh".
                    formatParameter = new DateTime(1, 1, 1, 23, 0, 0).ToString("t").Contains("23") ? "HH" : "hh";
                }

                try
                {
                    // A format string of one character is read as a standard format, not a custom
                    // one. An invalid format throws, which falls through to null.
                    return originalDateTime.ToString(formatParameter);
                }
                catch
                {
                    // ignored
                }
            }

            // Null is returned when no parameter is given or formatting fails.
            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="T:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="T:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            { 
                var formatParameter = (string)parameter;

                // Only "date" is matched without regard to case. The other cases need the exact
                // "HH", "hh", "mm" or "ss", so "MM" for example falls through and returns the
                // stored value unchanged.
                if (formatParameter.ToLower() == "date")
                    formatParameter = "date";
                // Convert shows "HH" and "hh" alike in the culture's clock, so in a 12-hour culture
                // the value is read within the stored time's half of the day: 12 AM is 0, and a PM
                // hour adds 12.
                if (formatParameter.ToLower() == "hh" && !new DateTime(1, 1, 1, 23, 0, 0).ToString("t").Contains("23"))
                    value = System.Convert.ToInt32(value) % 12 + (originalDateTime.Hour >= 12 ? 12 : 0);
                switch (formatParameter)
                {
                    case "date":

                        var valueCastToDate = value as DateTime?;
                        // A null or non-DateTime value throws here and is caught, so the stored
                        // value comes back instead.
                        return new DateTime(valueCastToDate.Value.Year, valueCastToDate.Value.Month, valueCastToDate.Value.Day, originalDateTime.Hour, originalDateTime.Minute, originalDateTime.Second);
                    case "HH":
                        return new DateTime(originalDateTime.Year, originalDateTime.Month, originalDateTime.Day, System.Convert.ToInt32(value), originalDateTime.Minute, 
                            originalDateTime.Second);
                    // The value is a 24-hour hour by now; values outside 0 to 23 throw and are
                    // caught.
                    case "hh":

                        return new DateTime(originalDateTime.Year, originalDateTime.Month, originalDateTime.Day, System.Convert.ToInt32(value), originalDateTime.Minute, 
                            originalDateTime.Second);
                    case "mm":
                        return new DateTime(originalDateTime.Year, originalDateTime.Month, originalDateTime.Day, originalDateTime.Hour,System.Convert.ToInt32(value), 
                            originalDateTime.Second);
                    case "ss":
                        return new DateTime(originalDateTime.Year, originalDateTime.Month, originalDateTime.Day, originalDateTime.Hour, originalDateTime.Minute, System.Convert.ToInt32(value));
                }
            }
            catch
            { 
               // ignored
            }
            // On any failure or unknown parameter, the value last seen by Convert is returned so
            // the source keeps a valid DateTime.
            return originalDateTime;
        }

        #endregion
    }
}
