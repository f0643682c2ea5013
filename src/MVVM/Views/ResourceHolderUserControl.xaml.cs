using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    /// <summary>
    /// Holds the table cell templates that the view models look up by key through
    /// ControlManager.ResourceHolderUserControl; it is never shown.
    /// </summary>
    public partial class ResourceHolderUserControl : UserControl
    {
        public ResourceHolderUserControl()
        {
            InitializeComponent();
        }
    }
}
