using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    public partial class DebugMonitorDefault : UserControl
    {
        public DebugMonitorDefault()
        {
            InitializeComponent();
        }
    }
}
