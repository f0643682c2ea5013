/*
 * User control exposing two dependency properties for binding from its XAML and from hosts: the
 * drop-down's displayed text and whether it is open.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSDropDownWithoutBorder.xaml
    /// </summary>
    public partial class VideoOSDropDownWithoutBorder : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The default is null, so no text shows until something sets or binds it.
        /// </summary>
        public static readonly DependencyProperty DropDownTextProperty = DependencyProperty.Register("DropDownText", typeof(string), typeof(UserControl), new FrameworkPropertyMetadata(null));
        public string DropDownText
        {
            get
            {
                return (string)GetValue(DropDownTextProperty);
            }
            set
            {
                SetValue(DropDownTextProperty, value);
            }
        }

        /// <summary>
        /// Registered as an attached property but read and written here through instance wrappers.
        /// With no metadata the default is false, so the drop-down starts closed.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.RegisterAttached("IsDropDownOpen", typeof(bool), typeof(UserControl));
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)GetValue(IsDropDownOpenProperty);
            }
            set
            {
                SetValue(IsDropDownOpenProperty, value);
            }
        }

        #endregion Dependency Properties

        public VideoOSDropDownWithoutBorder()
        {
            InitializeComponent();
        }
    }
}
