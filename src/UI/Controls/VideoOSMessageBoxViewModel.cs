/*
 * Holds the state of the message box being shown, as one shared instance that the window binds to.
 * ConstructMessageViewModel copies the icon, text, title, button labels and button commands from a
 * MessageEventArgs into notifying properties and remembers the window. Each button command it
 * receives is wrapped so that running it records the matching response on the window, closes the
 * window, and then runs the caller's command. Clean drops the shared instance and its expanding
 * message, so the next Instance read builds a fresh one.
 */
using System.Windows;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    internal class VideoOSMessageBoxViewModel : UI.Common.ViewModelBase
    {
        private static VideoOSMessageBoxViewModel _messageViewModel;

        /// <summary>
        /// Created on first read and reused afterwards; only Clean makes the next read build a new
        /// instance.
        /// </summary>
        public static VideoOSMessageBoxViewModel Instance =>
            _messageViewModel ?? (_messageViewModel = new VideoOSMessageBoxViewModel());

        /// <summary>
        /// Static and replaced on each ConstructMessageViewModel call, and the wrapped commands
        /// read it when they run, so they act on the window of the last message constructed.
        /// </summary>
        private static Window _window;

        private VideoOSExpandingMessageViewModel _expandingMessageViewModel;

        public void ConstructMessageViewModel(MessageEventArgs messageEventArgs, Window window)
        {
            // A null argument leaves every property and the remembered window as they were.
            if (messageEventArgs == null)
                return;
            _window = window;

            MessageIcon = Common.CommonUtils.GetImageSourceFromEnum(messageEventArgs.IconType);
            MessageText = messageEventArgs.Message;
            MessageTitle = messageEventArgs.Title;

            // With no DialogSettings the texts and commands become null; the command setters still
            // wrap null, so each button still closes the window.
            AffirmativeButtonText = messageEventArgs.DialogSettings?.AffirmativeButtonText;
            NegativeButtonText = messageEventArgs.DialogSettings?.NegativeButtonText;
            FirstAuxiliaryButtonText = messageEventArgs.DialogSettings?.FirstAuxiliaryButtonText;

            AffirmationButtonCommand = messageEventArgs.DialogSettings?.AffirmationButtonCommand;
            NegativeButtonCommand = messageEventArgs.DialogSettings?.NegativeButtonCommand;
            FirstAuxiliaryButtonCommand = messageEventArgs.DialogSettings?.FirstAuxiliaryButtonCommand;

            // Only a supplied default button replaces the current one, so without it the value
            // from the previous message stays on the shared instance.
            if (messageEventArgs.DialogSettings?.DefaultPrimaryButton != null)
                DefaultPrimaryButton = (MessageBoxButton) messageEventArgs.DialogSettings?.DefaultPrimaryButton;
        }

        private string _messageIcon;

        public string MessageIcon
        {
            get => _messageIcon;
            set
            {
                // The icon is shown only for a non-empty image source string; for example, null or
                // an empty string sets MessageIconVisible to false.
                MessageIconVisible = !string.IsNullOrEmpty(value);
                _messageIcon = value;
                NotifyPropertyChanged();
            }
        }

        private bool _messageIconVisible;

        public bool MessageIconVisible
        {
            get => _messageIconVisible;
            set
            {
                _messageIconVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Only the static reference is cleared, so the next Instance read creates a new view
        /// model.
        /// </summary>
        internal void Clean()
        {
            _messageViewModel = null;
            _expandingMessageViewModel = null;
        }

        private MessageBoxButton _defaultPrimaryButton;

        public MessageBoxButton DefaultPrimaryButton
        {
            get => _defaultPrimaryButton;
            set
            {
                _defaultPrimaryButton = value;
                NotifyPropertyChanged();
            }
        }

        internal VideoOSExpandingMessageViewModel ExpandingMessage
        {
            get
            {
                // Built on first read; the change is announced only then, when a new object
                // replaces null.
                if (_expandingMessageViewModel == null)
                {
                    _expandingMessageViewModel = new VideoOSExpandingMessageViewModel();
                    NotifyPropertyChanged();
                }

                return _expandingMessageViewModel;
            }
        }

        public MessageResponse MessageBoxResult { get; private set; } = MessageResponse.Ignorable;

        private string _title;

        public string MessageTitle
        {
            get => _title;
            set
            {
                _title = value;
                NotifyPropertyChanged();
            }
        }

        private string _text;

        public string MessageText
        {
            get => _text;
            set
            {
                _text = value;
                NotifyPropertyChanged();
            }
        }

        private string _firstAuxiliaryButtonText;

        public string FirstAuxiliaryButtonText
        {
            get => _firstAuxiliaryButtonText;
            set
            {
                _firstAuxiliaryButtonText = value;
                NotifyPropertyChanged();
            }
        }

        private string _affirmativeButtonText;

        public string AffirmativeButtonText
        {
            get => _affirmativeButtonText;
            set
            {
                _affirmativeButtonText = value;
                NotifyPropertyChanged();
            }
        }

        private string _negativeButtonText;

        public string NegativeButtonText
        {
            get => _negativeButtonText;
            set
            {
                _negativeButtonText = value;
                NotifyPropertyChanged();
            }
        }

        private ICommand _firstAuxiliaryButtonCommand;

        public ICommand FirstAuxiliaryButtonCommand
        {
            get
            {
                MessageBoxResult = MessageResponse.FirstAuxiliary;
                return _firstAuxiliaryButtonCommand;
            }
            set
            {
                _firstAuxiliaryButtonCommand = CommandCreator(value, MessageResponse.FirstAuxiliary);
                NotifyPropertyChanged();
            }
        }

        private ICommand _affirmativeButtonCommand;

        public ICommand AffirmationButtonCommand
        {
            get
            {
                MessageBoxResult = MessageResponse.Confirmation;
                return _affirmativeButtonCommand;
            }
            set
            {
                _affirmativeButtonCommand = CommandCreator(value, MessageResponse.Confirmation);

                NotifyPropertyChanged();
            }
        }

        private ICommand _negativeButtonCommand;

        public ICommand NegativeButtonCommand
        {
            get
            {
                MessageBoxResult = MessageResponse.Denial;
                return _negativeButtonCommand;
            }
            set
            {
                _negativeButtonCommand = CommandCreator(value, MessageResponse.Denial);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Returns a command that ignores its parameter, passes result to the window's
        /// SetDialogResult, closes the window, then runs the given command with a null parameter.
        /// The remembered window must be a VideoOSMessageBoxBase, or the cast throws
        /// InvalidCastException; a null command only closes the dialog.
        /// </summary>
        private ICommand CommandCreator(ICommand command, MessageResponse result)
        {
            return new UI.Common.RelayCommand(nil =>
            {
                ((VideoOSMessageBoxBase) _window).SetDialogResult(result);
                // The caller's command runs after Close, so it runs with the dialog already
                // closed.
                _window.Close();

                command?.Execute(null);
            });
        }
    }
}
