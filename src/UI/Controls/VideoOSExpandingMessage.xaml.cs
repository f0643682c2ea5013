using System.Windows;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSExpandingMessage.xaml
    /// </summary>
    public partial class VideoOSExpandingMessage : UserControl
    {
        public VideoOSExpandingMessage()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// A copy of ExpandingMessageViewModel's members. Type is declared with new, which hides a
    /// member named Type on ViewModelBase.
    /// </summary>
    internal class VideoOSExpandingMessageViewModel : ViewModelBase
    {
        private bool _isMessageBarVisible;

        /// <summary>
        /// Gets or sets the visibility of the error bar.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is message bar visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsMessageBarVisible
        {
            get { return _isMessageBarVisible; }
            set
            {
                _isMessageBarVisible = value;
                NotifyPropertyChanged("IsMessageBarVisible");
            }
        }

        private string _messageText;

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>
        /// The message text.
        /// </value>
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                NotifyPropertyChanged("MessageText");
            }
        }

        private string _hyperlinkText;

        /// <summary>
        /// Gets or sets the hyperlink text.
        /// </summary>
        /// <value>
        /// The hyperlink text.
        /// </value>
        public string HyperlinkText
        {
            get { return _hyperlinkText; }
            set
            {
                _hyperlinkText = value;
                NotifyPropertyChanged("HyperlinkText");
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public MessageBoxIconType Type { get; set; }

        private string _iconType;

        public string IconType
        {
            get { return _iconType; }
            set
            {
                _iconType = value;
                NotifyPropertyChanged("IconType");
            }
        }

        private System.Windows.Media.SolidColorBrush _rightPanelBrush;

        /// <summary>
        /// Gets or sets the error bar right panel brush.
        /// </summary>
        /// <value>
        /// The error bar right panel brush.
        /// </value>
        public System.Windows.Media.SolidColorBrush RightPanelBrush
        {
            get { return _rightPanelBrush; }
            set
            {
                _rightPanelBrush = value;
                NotifyPropertyChanged("RightPanelBrush");
            }
        }

        private System.Windows.Media.SolidColorBrush _mainPanelBrush;

        /// <summary>
        /// Gets or sets the error bar main panel brush.
        /// </summary>
        /// <value>
        /// The error bar main panel brush.
        /// </value>
        public System.Windows.Media.SolidColorBrush MainPanelBrush
        {
            get { return _mainPanelBrush; }
            set
            {
                _mainPanelBrush = value;
                NotifyPropertyChanged("MainPanelBrush");
            }
        }

        private int _messageHeight;

        /// <summary>
        /// Gets or sets the error bar message height.
        /// </summary>
        /// <value>
        /// The error bar message height.
        /// </value>
        public int MessageHeight
        {
            get { return _messageHeight; }
            set
            {
                _messageHeight = value;
                NotifyPropertyChanged("MessageHeight");
            }
        }

        private System.Windows.Input.ICommand _actionCommand;

        /// <summary>
        /// Gets or sets the action command.
        /// </summary>
        /// <value>
        /// The action command.
        /// </value>
        public System.Windows.Input.ICommand ActionCommand
        {
            get { return _actionCommand; }
            set
            {
                _actionCommand = value;
                NotifyPropertyChanged("ActionCommand");
            }
        }

        private System.Windows.Input.ICommand _commandButtonHideErrorBar;

        public System.Windows.Input.ICommand CommandButtonHideErrorBar
        {
            get
            {
                return _commandButtonHideErrorBar ?? (_commandButtonHideErrorBar = new RelayCommand(param =>
                {
                    IsMessageBarVisible = false;
                }, param => true));
            }
        }
    }
}
