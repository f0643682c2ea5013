using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// The VideoOSWindow definition.
    /// </summary>
    [TemplatePart(Name = "CloseButton", Type = typeof(Button))]
    public class VideoOSWindowSimple : Window
    {
        #region Static dependency properties
        /// <summary>
        /// Identifies the SubTitle dependency property
        /// </summary>
        public static readonly DependencyProperty SubTitleProperty =
            DependencyProperty.Register(nameof(SubTitle), typeof(string), typeof(VideoOSWindowSimple), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ShowCancelButton dependency property
        /// </summary>
        public static readonly DependencyProperty ShowCancelButtonProperty =
            DependencyProperty.Register(nameof(ShowCancelButton), typeof(bool), typeof(VideoOSWindowSimple), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the PrimaryButtonText dependency property
        /// </summary>
        public static readonly DependencyProperty PrimaryButtonTextProperty =
            DependencyProperty.Register(nameof(PrimaryButtonText), typeof(string), typeof(VideoOSWindowSimple), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the PrimaryButtonCommand dependency property
        /// </summary>
        public static readonly DependencyProperty PrimaryButtonCommandProperty =
            DependencyProperty.Register(nameof(PrimaryButtonCommand), typeof(ICommand), typeof(VideoOSWindowSimple));
        /// <summary>
        /// Identifies the ShowErrorMessageBar dependency property
        /// </summary>
        public static readonly DependencyProperty ShowErrorMessageBarProperty =
            DependencyProperty.Register(nameof(ShowErrorMessageBar), typeof(bool), typeof(VideoOSWindowSimple), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the ShowConfirmationMessageBar dependency property
        /// </summary>
        public static readonly DependencyProperty ShowConfirmationMessageBarProperty =
            DependencyProperty.Register(nameof(ShowConfirmationMessageBar), typeof(bool), typeof(VideoOSWindowSimple), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the ErrorMessageBarText dependency property
        /// </summary>
        public static readonly DependencyProperty ErrorMessageBarTextProperty =
            DependencyProperty.Register(nameof(ErrorMessageBarText), typeof(string), typeof(VideoOSWindowSimple), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ErrorMessageBarLinkText dependency property
        /// </summary>
        public static readonly DependencyProperty ErrorMessageBarLinkTextProperty =
            DependencyProperty.Register(nameof(ErrorMessageBarLinkText), typeof(string), typeof(VideoOSWindowSimple), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ConfirmationMessageBarText dependency property
        /// </summary>
        public static readonly DependencyProperty ConfirmationMessageBarTextProperty =
            DependencyProperty.Register(nameof(ConfirmationMessageBarText), typeof(string), typeof(VideoOSWindowSimple), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ErrorMessageBarCloseCommand dependency property
        /// </summary>
        public static readonly DependencyProperty ErrorMessageBarCloseCommandProperty =
            DependencyProperty.Register(nameof(ErrorMessageBarCloseCommand), typeof(ICommand), typeof(VideoOSWindowSimple));
        /// <summary>
        /// Identifies the ErrorMessageBarLinkCommand dependency property
        /// </summary>
        public static readonly DependencyProperty ErrorMessageBarLinkCommandProperty =
            DependencyProperty.Register(nameof(ErrorMessageBarLinkCommand), typeof(ICommand), typeof(VideoOSWindowSimple));
        /// <summary>
        /// Identifies the ConfirmationMessageBarCloseCommand dependency property
        /// </summary>
        public static readonly DependencyProperty ConfirmationMessageBarCloseCommandProperty =
            DependencyProperty.Register(nameof(ConfirmationMessageBarCloseCommand), typeof(ICommand), typeof(VideoOSWindowSimple));

        #endregion 

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoOSWindowSimple()
        {
            // The style dictionary is merged only when no merged dictionary already contains the
            // "VideoOSWindowSimple" key.
            if (Resources.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSWindowSimple")) == null)
            {
                // The path is resolved against the assembly that called this constructor, so a
                // window created from another assembly looks for the style file there.
                Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri($"/{Assembly.GetCallingAssembly().GetName().Name};component/UI/Controls/Windows/VideoOSWindowSimpleStyle.xaml", UriKind.RelativeOrAbsolute) });
            }
            // Style becomes null when no merged dictionary has the key or its entry is not a
            // Style.
            this.Style = Resources.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSWindowSimple"))?["VideoOSWindowSimple"] as Style;

        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            // A template without a "CloseButton" Button gets no close handler. Each applied
            // template wires its own button.
            if (GetTemplateChild("CloseButton") is Button closebutton)
            {
                closebutton.Click += CloseClick;

            }
            // The base call runs after the handler is attached.
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Issued when Close button is pressed
        /// </summary>
        protected void CloseClick(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, and a handler there can cancel it.
            Close();
        }

        /// <summary>
        /// SubTitle string to be displayed in the header
        /// </summary>
        #region Properties
        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }

        /// <summary>
        /// ShowCancelButton indictes if the window should have cancel button or not
        /// </summary>
        public bool ShowCancelButton
        {
            get => (bool)GetValue(ShowCancelButtonProperty);
            set => SetValue(ShowCancelButtonProperty, value);
        }

        /// <summary>
        /// String to be displayed on the button in the footer part of the window
        /// </summary>
        public string PrimaryButtonText
        {
            get => (string)GetValue(PrimaryButtonTextProperty);
            set => SetValue(PrimaryButtonTextProperty, value);
        }

        /// <summary>
        /// Command when the button in the footer is clicked 
        /// </summary>
        public ICommand PrimaryButtonCommand
        {
            get => (ICommand)GetValue(PrimaryButtonCommandProperty);
            set => SetValue(PrimaryButtonCommandProperty, value);
        }

        /// <summary>
        /// if the ErrorMessageBar should be displayed or hidden
        /// </summary>
        public bool ShowErrorMessageBar
        {
            get => (bool)GetValue(ShowErrorMessageBarProperty);
            set => SetValue(ShowErrorMessageBarProperty, value);
        }
        /// <summary>
        /// if the ConfirmationMessageBar should be displayed or hidden
        /// </summary>
        public bool ShowConfirmationMessageBar
        {
            get => (bool)GetValue(ShowConfirmationMessageBarProperty);
            set => SetValue(ShowConfirmationMessageBarProperty, value);
        }

        /// <summary>
        /// text to be displayed in the ErrorMessageBar
        /// </summary>
        public string ErrorMessageBarText
        {
            get => (string)GetValue(ErrorMessageBarTextProperty);
            set => SetValue(ErrorMessageBarTextProperty, value);
        }

        /// <summary>
        /// text to be displayed in the ErrorMessageBar link to more information
        /// </summary>
        public string ErrorMessageBarLinkText
        {
            get => (string)GetValue(ErrorMessageBarLinkTextProperty);
            set => SetValue(ErrorMessageBarLinkTextProperty, value);
        }

        /// <summary>
        /// text to be displayed in the ConfirmationMessageBar
        /// </summary>
        public string ConfirmationMessageBarText
        {
            get => (string)GetValue(ConfirmationMessageBarTextProperty);
            set => SetValue(ConfirmationMessageBarTextProperty, value);
        }


        /// <summary>
        /// Command to be called when the ErrorMessageBar close button is pressed
        /// </summary>
        public ICommand ErrorMessageBarCloseCommand
        {
            get => (ICommand)GetValue(ErrorMessageBarCloseCommandProperty);
            set => SetValue(ErrorMessageBarCloseCommandProperty, value);
        }

        /// <summary>
        /// Command to be called when the ErrorMessageBar link button is pressed
        /// </summary>
        public ICommand ErrorMessageBarLinkCommand
        {
            get => (ICommand)GetValue(ErrorMessageBarLinkCommandProperty);
            set => SetValue(ErrorMessageBarLinkCommandProperty, value);
        }

        /// <summary>
        /// Command to be called when the ConfirmationMessageBar close button is pressed
        /// </summary>
        public ICommand ConfirmationMessageBarCloseCommand
        {
            get => (ICommand)GetValue(ConfirmationMessageBarCloseCommandProperty);
            set => SetValue(ConfirmationMessageBarCloseCommandProperty, value);
        }

        #endregion
    }
}
