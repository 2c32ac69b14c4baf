/*
 * Holds one pending initialisation callback and applies it once, to the next view model whose
 * runtime type exactly matches the callback's type argument. The callback is then discarded, and a
 * new SetInitialiser call replaces any callback still pending.
 */
using RalraTix.Services.Interfaces;
using Xamariners.Core.Shared.Common.Helpers;
using System;

namespace RalraTix.Services.Internal
{
    public class InitialiserService : IInitialiserService
    {
        private object _initialiser;

        public void SetInitialiser<TViewModel>(Action<TViewModel> initialiser)
        {
            _initialiser = initialiser;
        }

        public void Initialise<TViewModel>(TViewModel viewModel)
        {
            // The match is exact, so a subclass of the expected type is skipped and the callback
            // stays pending.
            if (_initialiser == null || _initialiser.GetType().GenericTypeArguments[0] != viewModel.GetType())
                return;
            // The callback is stored as object, so it is invoked through reflection.
            _initialiser.GetType()
                .GetMethod("Invoke")
                .Invoke(_initialiser, new object[] { viewModel });
            _initialiser = null;
        }
    }

}
