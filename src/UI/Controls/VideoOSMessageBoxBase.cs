/*
 * Base window for message boxes. Callers assign button commands through setters that store them in
 * dependency properties. Each getter returns a wrapper that runs the stored command, if any, and
 * then closes the window. BeginInit attaches the window to the application's main window and binds
 * the shared VideoOSMessageBoxViewModel singleton. OnApplyTemplate wires the template's title bar
 * for dragging and its close button. OnClosed calls Clean on the shared view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSMessageBoxBase : Window
    {
        public static readonly DependencyProperty FirstAuxiliaryButtonClickedProperty =
            DependencyProperty.Register("FirstAuxiliaryButtonClicked", typeof(ICommand),
                typeof(VideoOSMessageBoxBase), new UIPropertyMetadata(null));

        /// <summary>
        /// Holds the caller's command. The NegativeButtonCommand getter does not return it; it
        /// returns a wrapper that reads it back when executed.
        /// </summary>
        public static readonly DependencyProperty NegativeButtonClickedProperty =
            DependencyProperty.Register("NegativeButtonButtonClicked", typeof(ICommand),
                typeof(VideoOSMessageBoxBase), new UIPropertyMetadata(null));

        public static readonly DependencyProperty AffirmationButtonClickedProperty =
            DependencyProperty.Register("AffirmationButtonButtonClicked", typeof(ICommand),
                typeof(VideoOSMessageBoxBase), new UIPropertyMetadata());

        /// <summary>
        /// Defaults to AffirmationButton, the same choice MessageEventArgs makes when it builds its
        /// own DialogSettings.
        /// </summary>
        public static readonly DependencyProperty DefaultPrimaryButtonProperty =
            DependencyProperty.Register("DefaultPrimaryButton", typeof(MessageBoxButton),
                typeof(VideoOSMessageBoxBase), new PropertyMetadata(MessageBoxButton.AffirmationButton));

        /// <summary>
        /// When false, pressing on the title bar does not drag the window.
        /// </summary>
        internal bool CanMove { get; set; } = true;

        /// <summary>
        /// A null command is allowed, and the window still closes. Execute receives null as its
        /// parameter, so stored commands cannot rely on one.
        /// </summary>
        private void ExecuteAndClose(ICommand command)
        {
            if (command != null)
                command.Execute(null);
            Close();
        }


        public ICommand AffirmationButtonCommand
        {
            get
            {
                // Each read returns a new, always-executable RelayCommand. The stored command is
                // looked up only at execution time, so one assigned after binding is still the one
                // run.
                return new RelayCommand(ExecuteAffirmationCommand, param => true);
            }
            set
            {
                SetValue(AffirmationButtonClickedProperty, value);
            }
        }

        private void ExecuteAffirmationCommand(object param)
        {
            // The cast yields null when nothing was assigned, which ExecuteAndClose tolerates.
            ExecuteAndClose((ICommand)GetValue(AffirmationButtonClickedProperty));
        }

        public ICommand FirstAuxiliaryButtonCommand
        {
            get
            {
                return new RelayCommand(ExecuteFirstAuxiliaryCommand, param => true);
            }
            set
            {
                SetValue(FirstAuxiliaryButtonClickedProperty, value);
            }
        }

        private void ExecuteFirstAuxiliaryCommand(object param)
        {
            ExecuteAndClose((ICommand)GetValue(FirstAuxiliaryButtonClickedProperty));
        }

        public ICommand NegativeButtonCommand
        {
            get
            {
                return new RelayCommand(ExecuteNegativeButtonCommand, param => true);
            }
            set
            {
                SetValue(NegativeButtonClickedProperty, value);
            }
        }

        private void ExecuteNegativeButtonCommand(object param)
        {
            ExecuteAndClose((ICommand)GetValue(NegativeButtonClickedProperty));
        }

        public MessageBoxButton DefaultPrimaryButton
        {
            get { return (MessageBoxButton)GetValue(DefaultPrimaryButtonProperty); }
            set { SetValue(DefaultPrimaryButtonProperty, value); }
        }

        static VideoOSMessageBoxBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBoxBase), new FrameworkPropertyMetadata(typeof(VideoOSMessageBoxBase)));
        }

        /// <summary>
        /// Starts as Ignorable and changes only when SetDialogResult is called.
        /// </summary>
        public MessageResponse MessageBoxResult { get; private set; } = MessageResponse.Ignorable;

        public override void BeginInit()
        {
            // Owner is assigned only when running on this window's dispatcher thread; otherwise it
            // stays unset and CenterOwner has no owner to center on.
            if (Dispatcher.CheckAccess())
                Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Every message box binds to the same singleton, so they all share its state.
            DataContext = VideoOSMessageBoxViewModel.Instance;
            base.BeginInit();
        }

        public override void OnApplyTemplate()
        {
            // Template parts are optional. If no Rectangle named TitleBar exists, dragging is not
            // wired; if no Button named CloseButton exists, closing by that button is not wired.
            if (GetTemplateChild("TitleBar") is Rectangle moveRectangle)
            {
                moveRectangle.PreviewMouseDown += MoveRectangle_PreviewMouseDown;
            }
            if (GetTemplateChild("CloseButton") is Button closeButton)
            {
                closeButton.Click += CloseClick;
            }
            base.OnApplyTemplate();
        }

        protected void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Runs on every close, whether from a button wrapper, the close button or elsewhere,
            // since all of them end in OnClosed.
            VideoOSMessageBoxViewModel.Instance.Clean();
            base.OnClosed(e);
        }

        /// <summary>
        /// Method to be called by viewModel to set result of messageBox interaction
        /// </summary>
        /// <param name="messageResponse"></param>
        internal void SetDialogResult(MessageResponse messageResponse)
        {
            MessageBoxResult = messageResponse;
        }

        private void MoveRectangle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, hence the check.
            if (CanMove && Mouse.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
