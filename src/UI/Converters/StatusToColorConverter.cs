using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Converter between boolean/TestStatus and brushes to change control's color
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class StatusToColorConverter : IValueConverter
    {
        /// <summary>
        /// Hex colour strings are parsed by BrushConverter. A new brush is made on every call.
        /// </summary>
        private const string SUCCESS_COLOR = "#22a604";
        private const string WARNING_COLOR = "#ff955c";
        private const string FAIL_COLOR = "#c00707";

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // TestStatus is checked first. A boxed enum is never a bool, so the order only matters
            // for readability.
            if (value is TestStatus)
            {
                var status = (TestStatus)value;
                switch (status)
                {
                    case TestStatus.Passed:
                        return new BrushConverter().ConvertFrom(SUCCESS_COLOR);
                    case TestStatus.Warning:
                        return new BrushConverter().ConvertFrom(WARNING_COLOR);
                    case TestStatus.Failed:
                        return new BrushConverter().ConvertFrom(FAIL_COLOR);
                    case TestStatus.FailedToRun:
                        // Tests that failed to run get a neutral colour, so they are not mistaken
                        // for failures.
                        return new BrushConverter().ConvertFrom("#becacf");
                    default:
                        // Any enum value not listed above falls back to white.
                        return new SolidColorBrush(Colors.White);
                }
            }
            else if (value is bool)
            {
                var status = (bool) value;
                // For a plain bool, false maps to the fail colour and true to the success colour.
                // There is no warning state.
                return !status
                    ? new BrushConverter().ConvertFrom(FAIL_COLOR)
                    : new BrushConverter().ConvertFrom(SUCCESS_COLOR);
            }

            // Any other type, null included, leaves the target's current colour as it is.
            return Binding.DoNothing;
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
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only.
            throw new NotImplementedException();
        }
    }
}
