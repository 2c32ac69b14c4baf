/*
 * Signs a user in with an email and password, either typed in or supplied as navigation parameters
 * for an automatic login. Login shows a loading overlay and calls the local authentication
 * manager. It goes on only when both the sign-in result and the client state's IsAuthenticated
 * flag are true. On success it attaches a handler to the main view model's
 * authentication-completed event and then sets that view model's IsAuthenticated flag; the handler
 * replaces the navigation stack with the dashboard inside the master-detail page. Failures and
 * exceptions are reported in alerts posted to the UI thread after the overlay is hidden.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Validation;
using RalraTix.Infrastructure;
using RalraTix.Views;
using PCLAppConfig;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Logger;
using Xamariners.Core.Shared.Interface;
using Xamariners.Core.Shared.Model.Internal;
using ILogger = RalraTix.Interfaces.ILogger;

namespace RalraTix.ViewModels
{
    public class LogInPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The value expected under the PageAction navigation parameter when another page asks for
        /// an automatic login.
        /// </summary>
        public enum NavigationParameterName
        {
            AutoLogin,
        }

        private readonly ILocalAuthenticationManager _localAuthenticationManager;
        private readonly INavigationService _navigationService;
        private readonly IRalraTixClientState _state;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMainViewModel _mainViewModel;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;

        /// <summary>
        /// Both credential setters ignore values that are equal by ordinal comparison, so no change
        /// notification fires when the text is unchanged. The attributes carry the rules and
        /// messages used for validation.
        /// </summary>
        [EmailAddressValidation(ErrorMessage = "Please enter a valid email address")]
        public string Username
        {
            get { return username; }
            set
            {
                if (string.Equals(username, value, StringComparison.Ordinal))
                    return;
                username = value;
                RaisePropertyChanged(nameof(Username));
            }
        }

        private string username;

        /// <summary>
        /// The length limits applied here are 6 to 20 characters.
        /// </summary>
        [StringLength(20, MinimumLength = 6, ErrorMessage = "Passwords should be at least 8 characters long")]
        public string Password
        {
            get { return password; }
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                    return;
                password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        private string password;

        public LogInPageViewModel(INavigationService navigationService, IPageDialogService dialogService,
            ILocalAuthenticationManager localAuthenticationManager, IRalraTixClientState state,
            IMainViewModel mainViewModel, IUserDialogs userDialogs, ILogger logger)
        {
            _navigationService = navigationService;
            _localAuthenticationManager = localAuthenticationManager;
            _state = state;
            _pageDialogService = dialogService;
            _mainViewModel = mainViewModel;
            _userDialogs = userDialogs;
            _logger = logger;
            SetViewModel();
        }


        public DelegateCommand GoBackCommand
        {
            get
            {
                return new DelegateCommand(() => { _navigationService.GoBackAsync(); });
            }
        }

        public DelegateCommand ForgotPasswordCommand
        {
            get
            {
                return new DelegateCommand(() => { });
            }
        }


        /// <summary>
        /// A new command is built on each access. It pairs Login, as the action, with a lambda that
        /// calls Validate().
        /// </summary>
        public XDelegateCommand LoginCommand
        {
            get
            {
                return new XDelegateCommand(Login,
                    () => Validate());
            }
        }

        /// <summary>
        /// The info check runs first. When it handles the username, the method returns before any
        /// overlay is shown or any sign-in starts.
        /// </summary>
        private async void Login()
        {
            if (await DisplayInfo(Username))
            {
                return;
            }

            _userDialogs.ShowLoading("Authenticating");
            try
            {
                // A successful sign-in call is not enough on its own: both its result and
                // _state.IsAuthenticated must be true, or the warning path below runs.
                var loginStatus = await _localAuthenticationManager.SignIn(new Credentials(Username, Password)
                    , false);
                if (!(loginStatus &&
                      _state.IsAuthenticated))
                {
                    // Marshalled to the UI thread as in the catch below. The loading overlay must
                    // be hidden before the alert, or it stays over the dialog.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        _userDialogs.HideLoading();
                        await _pageDialogService.DisplayAlertAsync("Warning", "Login Unsuccessful", "OK");
                    });
                    return;
                }

                _mainViewModel.OnAuthenticatedCompleted += (sender, args) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await _navigationService.NavigateAsync(
                            $"app:///{nameof(MainMasterDetailPage)}/{nameof(NavigationPage)}/{nameof(DashboardPage)}",
                            null, null, false);
                    });
                };
                _mainViewModel.IsAuthenticated = true;
            }
            catch (Exception ex)
            {
                // The exception message decides the alert. A message containing the
                // invalid-credentials phrase gets a fixed alert and is not logged; any other
                // exception shows its own message and is logged as a UI error.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    _userDialogs.HideLoading();
                    if (ex.Message.Contains("Invalid username/password"))
                    {
                        await _pageDialogService.DisplayAlertAsync("Warning", "Invalid username/password", "OK");
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                        _logger.LogAction(ex, LogType.UIError);
                    }
                });
            }
        }

        /// <summary>
        /// When the username equals a fixed value, shows the configured api.endpoint setting in an
        /// alert and returns true, so Login stops without signing in. Any other name, including
        /// null, returns false.
        /// </summary>
        private async Task<bool> DisplayInfo(string username)
        {
            if (username == "ralratix.api")
            {
                await _pageDialogService.DisplayAlertAsync("Info",
                    ConfigurationManager.AppSettings["api.endpoint"], "OK");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The title assignment is wrapped so that an exception is shown in an alert and logged
        /// instead of escaping the constructor.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            try
            {
                Title = "LOGIN";
            }
            catch (Exception ex)
            {
                _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.UIError);
            }
        }

        /// <summary>
        /// The PageAction value is unboxed to this class's NavigationParameterName, so it must be
        /// that enum type. For AutoLogin, the entries keyed by the AppProperty Username and
        /// Password names must hold strings.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey(CommonNavigationParameterName.PageAction.ToString()))
            {
                var autoLogin =
                    (NavigationParameterName) parameters[CommonNavigationParameterName.PageAction.ToString()];
                if (autoLogin == NavigationParameterName.AutoLogin)
                {
                    await AutoLogin((string) parameters[AppProperty.Username.ToString()],
                        (string) parameters[AppProperty.Password.ToString()]);
                }
            }
        }

        /// <summary>
        /// Clears both tokens in the client state and starts a new session, storing the result on
        /// the main view model, before filling in the credentials. The command then runs on a
        /// thread-pool thread; Login itself posts its alerts and navigation to the UI thread.
        /// </summary>
        private async Task AutoLogin(string username, string password)
        {
            _state.AuthToken = null;
            _state.SessionToken = null;
            _mainViewModel.IsSessionStarted = await _localAuthenticationManager.StartSession();
            Username = username;
            Password = password;

            await Task.Run(() => { LoginCommand.Execute(); });
        }
    }
}
