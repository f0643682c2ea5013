/*
 * User control whose Text and Command values are stored as dependency properties, so they can be
 * set through bindings or styles.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSPill : UserControl
    {
        /// <summary>
        /// Registered once for the type; each instance keeps its own value through GetValue and
        /// SetValue.
        /// </summary>
        public static readonly DependencyProperty TextProperty
            = DependencyProperty.Register("Text", typeof(string), typeof(UserControl));

        public static readonly DependencyProperty CommandProperty
                            = DependencyProperty.RegisterAttached("Command", typeof(object), typeof(UserControl));

        public VideoOSPill()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

    }
}
