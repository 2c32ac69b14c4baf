/*
 * Adds a validation step to Prism delegate commands that is checked when the command executes,
 * separate from CanExecute. The execute delegate runs only when the validator returns true, and a
 * null validator blocks execution entirely. The generic and parameterless forms behave alike.
 */
using Prism.Commands;
using System;

namespace RalraTix.Infrastructure
{
    public class XDelegateCommand<TParam> : DelegateCommand<TParam>
    {
        private readonly Func<TParam, bool> _validateMethod;

        public XDelegateCommand(Action<TParam> executeMethod, Func<TParam, bool> validateMethod)
            : base(executeMethod)
        {
            _validateMethod = validateMethod;
        }

        public XDelegateCommand(Action<TParam> executeMethod, Func<TParam, bool> canExecuteMethod, Func<TParam, bool> validateMethod)
            : base(executeMethod, canExecuteMethod)
        {
            _validateMethod = validateMethod;
        }

        protected override void Execute(object parameter)
        {
            // The cast throws when the parameter is not a TParam, and also when TParam is a value
            // type and the parameter is null.
            var param = (TParam)parameter;
            if (Validate(param))
            {
                base.Execute(parameter);
            }
        }

        private bool Validate(TParam parameter)
        {
            // With no validator this returns false, so the command never executes.
            return _validateMethod != null && _validateMethod(parameter);
        }
    }

    public class XDelegateCommand : DelegateCommand
    {
        private readonly Func<bool> _validateMethod;

        public XDelegateCommand(Action executeMethod, Func<bool> validateMethod)
            : base(executeMethod)
        {
            _validateMethod = validateMethod;
        }

        public XDelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, Func<bool> validateMethod)
            : base(executeMethod, canExecuteMethod)
        {
            _validateMethod = validateMethod;
        }

        protected override void Execute(object parameter)
        {
            if (Validate(parameter))
            {
                base.Execute(parameter);
            }
        }

        /// <summary>
        /// The parameter is ignored; only the parameterless validator decides.
        /// </summary>
        private bool Validate(object parameter)
        {
            return _validateMethod != null && _validateMethod();
        }
    }
}
