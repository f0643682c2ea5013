using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public sealed partial class DropDownButton : UserControl
    {
        public DropDownButton()
        {
            InitializeComponent();
        }

        #region dependency properties

        /// <summary>
        /// Registered under the name "IsChecked" so that bindings by that name resolve, although
        /// the field is named differently.
        /// </summary>
        public static readonly DependencyProperty IsToggleCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(DropDownButton), new PropertyMetadata(false));
        
        #endregion

        public bool IsChecked
        {
            // Bound two-way to the inner toggle button, so clicking it updates this property.
            get => (bool)GetValue(IsToggleCheckedProperty);
            set => SetValue(IsToggleCheckedProperty, value);
        }
    }
}
