/*
 * Common tab item base type that adds nothing to TabItem.
 */
using VideoOS.Diagnostics.Tool.UI.Common;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSTabItemBase : TabItem {}
}
