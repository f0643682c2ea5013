/*
 * Code-behind for a resource dictionary that swallows bring-into-view requests raised from its
 * elements.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for DropDownStyles.xaml
    /// </summary>
    public partial class DropDownStyles : ResourceDictionary
    {
        private void OnRequestBringIntoView(object sender,
                                            RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it bubbling, so enclosing scroll viewers do not
            // scroll to the element.
            e.Handled = true;
        }
    }
}
