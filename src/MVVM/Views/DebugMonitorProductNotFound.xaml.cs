using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    public partial class DebugMonitorProductNotFound : UserControl
    {
        public DebugMonitorProductNotFound()
        {
            InitializeComponent();
        }
    }
}
