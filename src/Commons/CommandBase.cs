/*
 * Implements ICommand around a delegate that either takes no argument or takes the command
 * parameter, with an optional CanExecute predicate. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-checks CanExecute after its own input events and the
 * command never raises the event itself.
 */
using System;
using System.Windows.Input;

namespace GarvoTia.Commons
{
    public class CommandBase : ICommand
    {
        /// <summary>
        /// Both constructors throw ArgumentNullException on a null delegate, so exactly one of
        /// _command and _commandpara is set on every instance.
        /// </summary>
        public CommandBase(Action command, Func<bool> canExecute = null)
        {
            if (command == null)
            {
                throw new ArgumentNullException();
            }
            _canExecute = canExecute;
            _command = command;
        }

        public CommandBase(Action<object> commandpara, Func<bool> canExecute = null)
        {
            if (commandpara == null)
            {
                throw new ArgumentNullException();
            }
            _canExecute = canExecute;
            _commandpara = commandpara;
        }

        private readonly Action<object> _commandpara;
        private readonly Action _command;
        private readonly Func<bool> _canExecute;
        /// <summary>
        /// With no predicate the command can always run. The parameter is ignored, because the
        /// predicate takes no arguments.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            // A non-null parameter goes to _commandpara when it is set; a parameterless command
            // runs _command whatever the parameter.
            if (parameter != null && _commandpara != null)
            {
                _commandpara(parameter);
            }
            else
            {
                if (_command != null)
                {
                    _command();
                }
                else if (_commandpara != null)
                {
                    // Reached only when the parameter is null and the command was built with
                    // Action<object>, so that delegate receives null.
                    _commandpara(null);
                }
            }
        }

    }
}
