/*
 * Group box variant built from its XAML that inherits the items, column width and header
 * properties from VideoOSGroupBoxBase.
 */
using System.Windows;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSGroupBoxWithExpander.xaml
    /// </summary>
    public partial class VideoOSGroupBoxWithExpander : VideoOSGroupBoxBase
    {
        public VideoOSGroupBoxWithExpander()
        {
            InitializeComponent();

        }
    }
}
