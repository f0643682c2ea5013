using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using TextBox = System.Windows.Controls.TextBox;

namespace VideoOS.Diagnostics.Tool.UI.Converters
{
    /// <summary>
    /// Represents a converter object which returns string to window size within Diagnostics Tools.
    /// </summary>
    public class StringToWindowSizeConverter : IValueConverter
    {
        /// <summary>
        /// Must match MAX_TEXT_WIDTH in StringToWidthConverter. Otherwise a window may get a fixed
        /// width while sizing to its content, or the reverse.
        /// </summary>
        private int MAX_TEXT_WIDTH = 316;
        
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
            // Any non-string value throws an InvalidCastException here.
            if (value != null && !string.IsNullOrEmpty((string)value))
            {
                // Text that measures 316 px or more lets the window size to its content in both
                // directions. The font is disposed once measured.
                using var font = new System.Drawing.Font("SegoeUI", 14f);
                if (TextRenderer.MeasureText((string)value, font).Width >= MAX_TEXT_WIDTH)
                {
                    return SizeToContent.WidthAndHeight;
                }
            }
            // Short or empty text sizes only the height to the content, which keeps the fixed
            // width from StringToWidthConverter.
            return SizeToContent.Height;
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
