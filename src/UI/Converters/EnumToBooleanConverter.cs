using System;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Converter between an enum value and the radio button that stands for one of its members
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class EnumToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// True when the bound value is the member given as ConverterParameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null && value.Equals(parameter);
        }

        /// <summary>
        /// A checked button sets the bound value to its member; an unchecked one leaves it.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is true ? parameter : Binding.DoNothing;
        }
    }
}
