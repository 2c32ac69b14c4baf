/*
 * Offers the choices shown before sign-in: logging in inside the app, or opening the external
 * sign-up page in the device browser. When reached with a Logout page action, it resets the
 * application before the page appears.
 */
using System;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Infrastructure;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Logger;
using ILogger = RalraTix.Interfaces.ILogger;

namespace RalraTix.ViewModels
{
    public class WelcomePageViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private IPageDialogService _dialogService;

        /// <summary>
        /// This constructor leaves the navigation and dialog services unset; only the two-argument
        /// constructor below assigns them.
        /// </summary>
        public WelcomePageViewModel()
        {
            SetViewModel();
        }

        public DelegateCommand LogInPageCommand
        {
            // Uses relative navigation, so the login page is pushed onto the current stack.
            get { return new DelegateCommand(() => { _navigationService.NavigateAsync("LogInPage"); }); }
        }

        public DelegateCommand SignUpPageCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Device.OpenUri (new Uri("http://www.ralratix.example/signup.php"));
                });
            }
        }


        public WelcomePageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        protected sealed override void SetViewModel()
        {
        }

        /// <summary>
        /// The Logout page action, sent on logging out, resets the application before the page appears.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // The PageAction value is unboxed to CommonPageAction, so it must be that enum type.
            // The base handling runs after any reset.
            if (parameters.ContainsKey(CommonNavigationParameterName.PageAction.ToString()))
            {
                var param =
                    (CommonPageAction) parameters[CommonNavigationParameterName.PageAction.ToString()];
                if (param == CommonPageAction.Logout)
                {
                    ((App) Application.Current).Reset();
                }
            }
            base.OnNavigatingTo(parameters);
        }
    }
}
