/*
 * Formats a DateTime as a short date for WPF bindings. When the current culture's calendar gives a
 * different year, that year is replaced with the Gregorian one. Converting back is not supported.
 */
using System.Globalization;
using System;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{

    [ValueConversion(typeof(DateTime), typeof(String))]
    public class HijriYearDateConverter : IValueConverter
    {
        public object Convert(object value,
                        Type targetType,
                        object parameter, CultureInfo culture)
        {
            DateTime dt = (DateTime)value;

            string returnValue;
            try
            {
                returnValue = dt.ToString("d");

                // en-US uses the Gregorian year. When the current culture's four-digit year
                // differs, that substring is swapped for the invariant-culture year.
                if (dt.ToString("yyyy", CultureInfo.CurrentCulture) != dt.ToString("yyyy", new CultureInfo("en-US")))
                {
                    returnValue = returnValue.Replace(dt.ToString("yyyy", CultureInfo.CurrentCulture), dt.ToString("yyyy", CultureInfo.InvariantCulture));
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A date outside the range that the culture's calendar supports throws, and it is
                // shown as an empty string.
                returnValue = "";
            }

            return returnValue;
        }

        public object ConvertBack(object value,
                         Type targetType,
                         object parameter,
                        CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
