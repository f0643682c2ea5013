/*
 * Base GroupBox that carries bindable settings for derived group boxes: a sequence of items, the
 * width of the first list column and the first column's header. All three are dependency
 * properties, so they can be set from XAML, styles or bindings.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSGroupBoxBase : GroupBox
    {
        #region Dependency Properties

        /// <summary>
        /// Any sequence can be assigned; no element type is enforced here.
        /// </summary>
        public static readonly DependencyProperty VideoOSGroupBoxViewItemsProperty = DependencyProperty.Register("VideoOSGroupBoxViewItems", typeof(IEnumerable), typeof(VideoOSGroupBoxBase));
        public IEnumerable VideoOSGroupBoxViewItems
        {
            get
            {
                return (IEnumerable)GetValue(VideoOSGroupBoxViewItemsProperty);
            }
            set
            {
                SetValue(VideoOSGroupBoxViewItemsProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 90 when unset. It is stored as an int, so fractional widths cannot be
        /// expressed.
        /// </summary>
        public static readonly DependencyProperty ListViewFirstColumnWidthProperty = DependencyProperty.Register("ListViewFirstColumnWidth", typeof(int), typeof(VideoOSGroupBoxBase), new PropertyMetadata(90));
        public int ListViewFirstColumnWidth
        {
            get
            {
                return (int)GetValue(ListViewFirstColumnWidthProperty);
            }
            set
            {
                SetValue(ListViewFirstColumnWidthProperty, value);
            }
        }

        /// <summary>
        /// Has no default metadata, so the header is null until set.
        /// </summary>
        public static readonly DependencyProperty FirstHeaderProperty = DependencyProperty.Register("FirstHeader", typeof(string), typeof(VideoOSGroupBoxBase));
        public string FirstHeader
        {
            get
            {
                return (string)GetValue(FirstHeaderProperty);
            }
            set
            {
                SetValue(FirstHeaderProperty, value);
            }
        }
        #endregion
    }
}
