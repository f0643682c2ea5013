/*
 * ICommand that passes Execute to a stored delegate and CanExecute to an optional predicate.
 */
using System;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Common
{
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public event EventHandler CanExecuteChanged
        {
            // Re-evaluation follows CommandManager.RequerySuggested, so bound controls re-query
            // CanExecute on WPF's general UI triggers rather than on an explicit raise.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
        internal RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // When no predicate is given, the command is always executable.
            return this.canExecute == null || this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }

    }
}
