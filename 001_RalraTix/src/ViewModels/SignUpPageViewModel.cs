/*
 * Supplies the sign-up page's title, which the constructor sets.
 */
using Acr.UserDialogs;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Validation;
using RalraTix.Infrastructure;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Logger;
using ILogger = RalraTix.Interfaces.ILogger;

namespace RalraTix.ViewModels
{
    public class SignUpPageViewModel : ViewModelBase
    {
        public SignUpPageViewModel()
        {
            SetViewModel();
        }

        protected sealed override void SetViewModel()
        {
            Title = "Sign Up";
        }
 
        /// <summary>
        /// Declared without override and left empty.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
           
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }
    }
}
