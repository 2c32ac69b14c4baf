// Stand-in for Prism.Forms (not served by any registry): the Prism.Commands types the app calls.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Runs an action. Every execution, the public Execute() included, goes through the protected
    /// Execute(object) that subclasses override.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute()
        {
            Execute(null);
        }

        protected virtual void Execute(object parameter)
        {
            _executeMethod();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return _canExecuteMethod();
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }
    }

    /// <summary>
    /// Runs an action with the command parameter cast to T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter)
        {
            Execute((object)parameter);
        }

        protected virtual void Execute(object parameter)
        {
            _executeMethod((T)parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return _canExecuteMethod((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }
    }
}
