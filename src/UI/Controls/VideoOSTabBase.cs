/*
 * Abstract base for the simple tab controls that adds a bindable PreviewSelectionChangeCommand
 * dependency property; this class itself never runs the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public abstract class VideoOSTabBase : TabControl
    {
        public static readonly DependencyProperty PreviewSelectionChangeCommandProperty
                           = DependencyProperty.Register("PreviewSelectionChangeCommand", typeof(ICommand), typeof(VideoOSTabBase));

        public ICommand PreviewSelectionChangeCommand
        {
            get => (ICommand) GetValue(PreviewSelectionChangeCommandProperty);
            set => SetValue(PreviewSelectionChangeCommandProperty, value);
        }
    }
}
