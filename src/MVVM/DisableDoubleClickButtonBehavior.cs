/*
 * Attached behavior that marks each PreviewMouseDoubleClick on a Button as handled, so handlers
 * further along that event's route do not run.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    /// <summary>
    /// This behavior is used to disable double click on button
    /// </summary>
    public class DisableDoubleClickButtonBehavior : Behavior<Button>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Subscribed on attach and removed again in OnDetaching, so a detached behavior leaves
            // no handler on the button.
            AssociatedObject.PreviewMouseDoubleClick += AssociatedObjectOnPreviewMouseDoubleClick;
        }

        private void AssociatedObjectOnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            mouseButtonEventArgs.Handled = true;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDoubleClick -= AssociatedObjectOnPreviewMouseDoubleClick;
            base.OnDetaching();
        }
    }
}
