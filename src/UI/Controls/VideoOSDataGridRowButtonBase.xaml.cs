/*
 * Runs a command from a DataGrid row: the template's inner button named ControlButton takes this
 * button's command, with the enclosing row's data item as its parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSDataGridRowButtonBase : Button
    {
        public VideoOSDataGridRowButtonBase()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var button = Template.FindName("ControlButton", this) as Button;
            // Copied once when the template is applied, so a later change to Command does not
            // reach the inner button.
            button.Command = Command;
            button.SetBinding(ButtonBase.CommandParameterProperty, new Binding() { Path = new PropertyPath("DataContext"), RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1) });
        }
    }
}
