using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Converter between size and visibility properties of width and height properties of grids or controls
    /// </summary>
    /// <seealso cref="MarkupExtension" />
    /// <seealso cref="IValueConverter" />
    internal class SizeToVisibilityConvertor : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Gets or sets the size greater or equal to parameter result.
        /// </summary>
        /// <value>The size greater or equal to parameter result.</value>
        public Visibility SizeGreaterOrEqualToParameterResult { get; set; }

        /// <summary>
        /// Gets or sets the size smaller than parameter result.
        /// </summary>
        /// <value>The size smaller than parameter result.</value>
        public Visibility SizeSmallerThanParameterResult { get; set; } = Visibility.Collapsed;

        #region MarkupExtension

        /// <summary>
        /// Provides the value for the markup extension.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>
        /// The object for the extension.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns itself so XAML can use it inline as a markup extension without declaring a
            // resource.
            return this;
        }

        #endregion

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
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            try
            {
                // Whole numbers only, read with invariant culture. A string such as "150.5" throws
                // a FormatException, while a double such as 150.5 is rounded to 150.
                int v = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                // Null converts to 0, so a missing parameter makes every size from 0 upwards count
                // as greater or equal.
                int p = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);

                // The comparison is inclusive. For example, a size of 200 against a parameter of
                // 200 gives SizeGreaterOrEqualToParameterResult, which defaults to Visible. A size
                // of 199 gives the smaller result, which defaults to Collapsed.
                return v >= p ? SizeGreaterOrEqualToParameterResult : SizeSmallerThanParameterResult;
            }
            catch (OverflowException)
            {                
            }
            catch (FormatException)
            { 
            }
            // Reached only for overflow or format errors. Other exceptions, such as
            // InvalidCastException, are not caught here.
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
        /// A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only. Sizes cannot be rebuilt from a visibility.
            throw new NotImplementedException();
        }

        #endregion

    }
}
