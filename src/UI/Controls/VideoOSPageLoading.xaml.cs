using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    #region Implementation

    /// <summary>
    /// A Page Loading Overlay which disables pages whenever it is needed, 
    /// it pretty much blocks the functionality of a page until data is loaded or a long running process is completed.
    /// </summary> 
    /// <remarks>
    /// One should use this to block a page when which will take an undefined period of time to work.
    /// <ol>
    /// <li>Setup <see cref="PageLoadingTitle"/> </li> 
    /// <li>Setup <see cref="PageLoadingSubtitle"/> </li>
    /// <li>Setup <see cref="IsPageOverlayVisible"/> and BIND it to <b> BOOL </b> cases before AND after your long proccess </li>
    /// </ol>
    /// </remarks>
    public partial class VideoOSPageLoading : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// All four properties default to the type default: a null command, a hidden overlay and
        /// null texts.
        /// </summary>
        public static readonly DependencyProperty CommandCancelProperty
                            = DependencyProperty.Register ("CommandCancel", typeof (ICommand), typeof (VideoOSPageLoading),
                                                      new UIPropertyMetadata (default));

        /// <summary>
        /// The overlay shows only while this is true, so the caller sets it true before the long
        /// work and false after it, including when the work fails.
        /// </summary>
        public static readonly DependencyProperty IsPageOverlayVisibleProperty
                           = DependencyProperty.Register ("IsPageOverlayVisible", typeof (bool), typeof (VideoOSPageLoading),
                                                     new UIPropertyMetadata (default));

        public static readonly DependencyProperty PageLoadingTitleProperty
                            = DependencyProperty.Register ("PageLoadingTitle", typeof (string), typeof (VideoOSPageLoading),
                                                      new UIPropertyMetadata (default));

        /// <summary>
        /// Text for a second line under the title; a null value leaves it empty.
        /// </summary>
        public static readonly DependencyProperty PageLoadingSubtitleProperty
                            = DependencyProperty.Register ("PageLoadingSubtitle", typeof (string), typeof (VideoOSPageLoading),
                                                      new UIPropertyMetadata (default));

        #endregion


        #region Properties

        /// <summary>
        /// An underlying property which executes a command if the cancel button is clicked / pressed.
        /// </summary>
        /// <example>
        /// <see cref="ICommand"/> Object
        /// </example> 
        public ICommand CommandCancel
        {
            get => (ICommand) GetValue (CommandCancelProperty);
            set => SetValue (CommandCancelProperty, value);
        }

        /// <summary>
        /// An underlying property which specifies whether the Overlay should be Visible or not.
        /// </summary>
        public bool IsPageOverlayVisible
        {
            get => (bool) GetValue (IsPageOverlayVisibleProperty);
            set => SetValue (IsPageOverlayVisibleProperty, value);
        }

        /// <summary>
        /// An underlying property which displays a message in the loading window. For example:
        /// <example> Please wait while it is {0} </example> 
        /// </summary>
        public string PageLoadingTitle
        {
            get => (string) GetValue (PageLoadingTitleProperty);
            set => SetValue (PageLoadingTitleProperty, value);
        }

        /// <summary>
        /// An underlying property which displays a message in the loading window. For example:
        /// <example> Please wait while it is {0} </example> 
        /// </summary>
        public string PageLoadingSubtitle
        {
            get => (string) GetValue (PageLoadingSubtitleProperty);
            set => SetValue (PageLoadingSubtitleProperty, value);
        }

        #endregion


        /// <summary>
        /// .Ctor
        /// </summary>
        public VideoOSPageLoading()
        {
            InitializeComponent();
        }
    }

    #endregion
}
