using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Represents a converter object which converts an empty text box to Search text and an non empty one to blank string.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class SearchTextConverter : IValueConverter
    {
        /// <summary>
        /// Shown as the hint text while the bound text is empty, so a hint overlay can bind
        /// straight to the box's text.
        /// </summary>
        private const string SearchText = "Search";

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
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null input gets the hint as well, so an unset or cleared source still shows it.
                if (value == null)
                    return SearchText;
                // Any non-empty text hides the hint by returning an empty string rather than null,
                // so the target never falls back to its default value.
                return string.IsNullOrEmpty(value?.ToString()) ? SearchText : string.Empty;
            }
            catch
            {
                // ignored
            }
            // Reached only if the value's ToString throws. The binding then uses its FallbackValue
            // or default instead of failing.
            return DependencyProperty.UnsetValue;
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
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only. A TwoWay binding to this converter throws when the target changes.
            throw new NotImplementedException();
        }
    }
}
