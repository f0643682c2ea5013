/*
 * Plain group box built from its XAML that inherits the items, column width and header properties
 * from VideoOSGroupBoxBase.
 */
using System.Windows;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSGroupBoxSimple.xaml
    /// </summary>
    public partial class VideoOSGroupBoxSimple : VideoOSGroupBoxBase
    {
        public VideoOSGroupBoxSimple()
        {
            InitializeComponent();
        }
    }
}
