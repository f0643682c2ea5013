using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Converter of string to width
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class StringToWidthConverter : IValueConverter
    {
        /// <summary>
        /// The width in pixels at which text counts as too wide. It is the same value as in
        /// StringToWindowSizeConverter, and the two must stay in step so the width and the sizing
        /// mode switch together.
        /// </summary>
        private int MAX_TEXT_WIDTH = 316;
        private double WINDOW_WIDTH = 600;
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
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // Any non-string value throws an InvalidCastException here.
            if (value != null && !string.IsNullOrEmpty((string)value))
            {
                // The text is measured with GDI in a 14-point font. A name that cannot be found
                // falls back to another font, so the measure is approximate. The Font object is
                // disposed once measured.
                using var font = new System.Drawing.Font("SegoeUI", 14f);
                if (TextRenderer.MeasureText((string)value, font).Width >= MAX_TEXT_WIDTH)
                {
                    // UnsetValue makes the binding use its fallback or default width, which lets
                    // the window grow to fit wide text.
                    return DependencyProperty.UnsetValue;
                }
            }
            // Null, empty or short text gives the fixed width.
            return WINDOW_WIDTH;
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
        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // One-way only.
            throw new NotImplementedException();
        }

        #endregion
    }
}
