/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows.Controls;
using VideoOS.Platform.UI;

using VideoOS.Diagnostics.Tool.MVVM.ViewModels;
using VideoOS.Diagnostics.Tools.Core.Logging;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{

    public partial class LogLevelTab : UserControl
    {
        public LogLevelTab()
        {
            InitializeComponent();
        }
    }
}
