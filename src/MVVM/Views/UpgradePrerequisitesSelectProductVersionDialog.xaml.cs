/*
 * The constructor only builds the component tree declared in XAML through InitializeComponent.
 */
using VideoOS.Diagnostics.Tool.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class UpgradePrerequisitesSelectProductVersionDialog {
        public UpgradePrerequisitesSelectProductVersionDialog()
        {
            InitializeComponent();
        }
    }
}
