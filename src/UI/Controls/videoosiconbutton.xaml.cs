using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Icon button control
    /// </summary>
    /// <seealso cref="UserControl" />
    /// <seealso cref="Markup.IComponentConnector" />
    public partial class VideoOSIconButton : UserControl
    {
        /// <summary>
        /// The command property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(VideoOSIconButton));

        /// <summary>
        /// Light theme image source property
        /// </summary>
        public static readonly DependencyProperty LightThemeImageSourceProperty =
            DependencyProperty.Register("LightThemeImageSource", typeof(ImageSource), typeof(VideoOSIconButton));

        /// <summary>
        /// Dark theme image source property
        /// </summary>
        public static readonly DependencyProperty DarkThemeImageSourceProperty =
            DependencyProperty.Register("DarkThemeImageSource", typeof(ImageSource), typeof(VideoOSIconButton));

        /// <summary>
        /// The theme-change registration, held while the control is loaded; null while it is not.
        /// </summary>
        private object _themeChangedReceiver;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSIconButton"/> class.
        /// </summary>
        public VideoOSIconButton()
        {
            InitializeComponent();
            // A theme-change receiver is registered for each instance while it is loaded, and
            // released when it is unloaded so the manager does not keep the control alive. The
            // handler does nothing yet, so theme images are not switched here.
            Loaded += (sender, e) => _themeChangedReceiver ??=
                EnvironmentManager.Instance.RegisterReceiver(ChangeThemeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
            Unloaded += (sender, e) =>
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
                _themeChangedReceiver = null;
            };
        }

        /// <summary>
        /// Changes the theme handler.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        private object ChangeThemeHandler(Message message, FQID destination, FQID source)
        {
            // Returns null because the message needs no reply.
            return null;
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the light theme image source.
        /// </summary>
        /// <value>The light theme image source.</value>
        public ImageSource LightThemeImageSource
        {
            get { return (ImageSource)GetValue(LightThemeImageSourceProperty); }
            set { SetValue(LightThemeImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dark theme image source.
        /// </summary>
        /// <value>The dark theme image source.</value>
        public ImageSource DarkThemeImageSource
        {
            get { return (ImageSource)GetValue(DarkThemeImageSourceProperty); }
            set { SetValue(DarkThemeImageSourceProperty, value); }
        }
    }
}
