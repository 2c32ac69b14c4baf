/*
 * Boots the Prism and Unity app and picks its first screen. The constructor starts Mobile Center
 * analytics and crash reporting. OnInitialized loads the XAML, points the shared UnityResolver at
 * Prism's container and registers the navigation service. A stored username then leads to an
 * auto-login on the log-in page; otherwise a local session is started and the welcome page is
 * shown. Errors in either async path are shown in an alert and logged.
 */
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;
using Unity;
using RalraTix.Common.Enums;
using RalraTix.Infrastructure;
using RalraTix.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using Xamarin.Forms;

namespace RalraTix
{
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer = null)
            : base(initializer)
        {
            MobileCenter.Start(typeof(Microsoft.Azure.Mobile.Analytics.Analytics), typeof(Crashes));
        }

        protected override void OnInitialized()
        {
            InitializeComponent();

            try
            {
                // Clears any earlier setup so the resolver is rebuilt around this instance's
                // container rather than an old one.
                if (UnityResolver.IsSetup)
                {
                    UnityResolver.Clear();
                }

                UnityResolver.Setup(Container);
            }
            catch (System.Exception)
            {
            }

            // Registered after setup so code that resolves through UnityResolver gets the same
            // navigation service Prism uses.
            UnityResolver.Instance.RegisterInstance<INavigationService>(NavigationService);

            // A stored Username marks a returning user; only the key's presence is checked, not
            // its value.
            if (Application.Current.Properties.ContainsKey(AppProperty.Username.ToString()))
            {
                AutoLogin();
            }
            else
            {
                // Init is async void, so navigation below starts without waiting for StartSession
                // to finish.
                Init();
                // Not awaited; the navigation runs on without the caller waiting for it.
                NavigationService.NavigateAsync("WelcomePage").ConfigureAwait(false);
            }
        }

        private async void AutoLogin()
        {
            try
            {
                // Username and Password are both read from stored properties, so a missing
                // Password key throws here and ends in the alert below.
                await
                   NavigationService.NavigateAsync("LogInPage", new NavigationParameters
                   {
                       {CommonNavigationParameterName.PageAction.ToString() , LogInPageViewModel.NavigationParameterName.AutoLogin},
                       {AppProperty.Username.ToString(),(string) Application.Current.Properties[AppProperty.Username.ToString()]},
                       {AppProperty.Password.ToString(),(string) Application.Current.Properties[AppProperty.Password.ToString()]}
                   });
            }
            catch (System.Exception ex)
            {
                await Container.Resolve<IPageDialogService>().DisplayAlertAsync("Error", ex.Message, "OK");
                Container.Resolve<RalraTix.Interfaces.ILogger>().LogAction(ex);
            }
        }

        private async void Init()
        {
            try
            {
                var response =
                    await Container.Resolve<RalraTix.Common.Interfaces.ILocalAuthenticationManager>().StartSession();
                // Resumes on the UI thread, so this assignment and the catch below run there.
                Container.Resolve<IMainViewModel>().IsSessionStarted = response;
            }
            catch (System.Exception ex)
            {
                await Container.Resolve<IPageDialogService>().DisplayAlertAsync("Error", ex.Message, "OK");
                Container.Resolve<RalraTix.Interfaces.ILogger>().LogAction(ex);
            }
        }

        /// <summary>
        /// Re-runs type registration, re-registers navigation and starts a new session, but
        /// navigates nowhere.
        /// </summary>
        public void Reset()
        {
            ContainerInitialiser.RegisterTypes(Container);
            UnityResolver.Instance.RegisterInstance<INavigationService>(NavigationService);
            Init();
        }

        /// <summary>
        /// Prism calls this during start-up; Reset reuses the same registration routine.
        /// </summary>
        protected override void RegisterTypes()
        {
            ContainerInitialiser.RegisterTypes(Container);
        }

        /// <summary>
        /// This and the other lifecycle overrides only defer to the Prism base behaviour.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
        }
    }
}
