/*
 * Holds the display data for CustomMessageBox and exposes four commands, one per button plus
 * close. Each command reports a fixed Response through the ButtonClick callback that the window
 * supplies. Each command is created on first read and cached in its backing field, so every
 * binding gets the same instance. The second lambda of each command returns whether ButtonClick is
 * set, which gates execution.
 */
using System;
using System.Windows.Input;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class CustomMessageBoxViewModel
    {
        public CustomMessageBox.MessageBoxType MessageType { get; set; }
        
        public string TitleText { get; set; }

        public string MessageText { get; set; }

        public string ButtonPrimaryText { get; set; }

        public string ButtonSecondaryText { get; set; }

        public string ButtonAuxiliaryText { get; set; }

        private ICommand _commandButtonPrimary;

        private ICommand _commandButtonSecondary;

        private ICommand _commandButtonAuxiliary;

        private ICommand _commandClose;

        /// <summary>
        /// Write-only from outside: the window assigns its handler here, and only the commands
        /// below invoke it.
        /// </summary>
        public Action<CustomMessageBox.Response> ButtonClick { private get; set;}

        public ICommand CommandButtonPrimary
        {
            get
            {
                return _commandButtonPrimary ?? (_commandButtonPrimary = new RelayCommand(param =>
                {
                    ButtonClick(CustomMessageBox.Response.Primary);
                }, param => ButtonClick != null));
            }
        }

        public ICommand CommandButtonSecondary
        {
            get
            {
                return _commandButtonSecondary ?? (_commandButtonSecondary = new RelayCommand(param =>
                {
                    ButtonClick(CustomMessageBox.Response.Secondary);
                }, param => ButtonClick != null));
            }
        }

        public ICommand CommandButtonAuxiliary
        {
            get
            {
                return _commandButtonAuxiliary ?? (_commandButtonAuxiliary = new RelayCommand(param =>
                {
                    ButtonClick(CustomMessageBox.Response.Auxiliary);
                }, param => ButtonClick != null));
            }
        }

        public ICommand CommandClose
        {
            get
            {
                return _commandClose ?? (_commandClose = new RelayCommand(param =>
                {
                    // Close reports Response.Close, which CustomMessageBox turns into a false
                    // DialogResult.
                    ButtonClick(CustomMessageBox.Response.Close);
                }, param => ButtonClick != null));
            }
        }
    }
}
