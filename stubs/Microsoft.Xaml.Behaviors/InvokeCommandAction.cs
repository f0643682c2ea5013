// Stand-in for the XAML behaviours library (Microsoft.Xaml.Behaviors): an action that runs a
// command.
using System;
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Executes Command with CommandParameter, or, when none is set and PassEventArgsToCommand is
    /// true, with the event's args.
    /// </summary>
    public class InvokeCommandAction : Freezable
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public static readonly DependencyProperty PassEventArgsToCommandProperty =
            DependencyProperty.Register(nameof(PassEventArgsToCommand), typeof(bool), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool PassEventArgsToCommand
        {
            get { return (bool)GetValue(PassEventArgsToCommandProperty); }
            set { SetValue(PassEventArgsToCommandProperty, value); }
        }

        internal void Invoke(EventArgs e)
        {
            // This stub passes the event args unchanged, whereas the library's InvokeCommandAction
            // can first convert them through EventArgsConverter or pick part of them by
            // EventArgsParameterPath.
            object parameter = CommandParameter ?? (PassEventArgsToCommand ? e : null);
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new InvokeCommandAction();
        }
    }
}
