/*
 * Backs the side menu of the master-detail shell. It shows the signed-in member's first name and
 * photo and offers navigation to the about and profile pages, plus a logout. The menu opens and
 * closes through MenuButtonClickEvent, which the dashboard's hamburger command publishes and which
 * this view model subscribes to at construction; the handler flips IsPresented and reloads the
 * photo. Each command shows a loading overlay, hides it after the awaited work or in the catch
 * block, and closes the menu on success. Logout signs out, then navigates absolutely to the
 * welcome page with a Logout page action.
 */
using System;
using System.IO;
using Acr.UserDialogs;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Infrastructure;
using RalraTix.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Logger;
using ILogger = RalraTix.Interfaces.ILogger;

namespace RalraTix.ViewModels
{
    /// <summary>
    /// Carries no payload; publishing it only signals that the menu button was pressed.
    /// </summary>
    public class MenuButtonClickEvent : PubSubEvent
    {
    }

    public class MainMasterDetailPageViewModel : ViewModelBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IRalraTixClientState _state;
        private readonly IMainViewModel _mainViewModel;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILocalAuthenticationManager _localAuthenticationManager;

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private bool _isPresented;

        /// <summary>
        /// Tracks whether the flyout is open. The menu event toggles it, and each command sets it
        /// to false when it succeeds.
        /// </summary>
        public bool IsPresented
        {
            get { return _isPresented; }
            set
            {
                if (_isPresented == value) return;
                _isPresented = value;
                RaisePropertyChanged(nameof(IsPresented));
            }
        }

        private ImageSource _profileImage;

        public ImageSource ProfileImage
        {
            get { return _profileImage; }
            set
            {
                if (Equals(_profileImage, value)) return;
                _profileImage = value;
                RaisePropertyChanged(nameof(ProfileImage));
            }
        }

        public MainMasterDetailPageViewModel(INavigationService navigationService, IEventAggregator eventAggregator,
            IRalraTixClientState state, IMainViewModel mainViewModel,  IUserDialogs userDialogs, ILogger logger,
            IPageDialogService pageDialogService, ILocalAuthenticationManager localAuthenticationManager)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _state = state;
            _mainViewModel = mainViewModel;
            _userDialogs = userDialogs;
            _logger = logger;
            _pageDialogService = pageDialogService;
            _localAuthenticationManager = localAuthenticationManager;

            SetViewModel();
        }

        /// <summary>
        /// Reads _mainViewModel.Member without a null check, so a member must already be set when
        /// this view model is built. ImageSource.FromStream takes a factory, so each image load
        /// opens a new MemoryStream over the photo bytes instead of reusing a stream that may
        /// already have been read.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            Name = _mainViewModel.Member.FirstName;
            if (_mainViewModel.Member.Photo != null)
                ProfileImage = ImageSource.FromStream(() => new MemoryStream(_mainViewModel.Member.Photo));
            // Held weakly, so a menu left behind by a logout stops handling the event once it is
            // collected.
            _eventAggregator
                .GetEvent<MenuButtonClickEvent>()
                .Subscribe(
                    () =>
                    {
                        // The photo is rebuilt on every toggle, so a photo changed after
                        // construction appears the next time the menu opens or closes. Unlike in
                        // the setup above, a null member is tolerated here.
                        IsPresented = !IsPresented;
                        if (_mainViewModel.Member?.Photo != null)
                        {
                            ProfileImage = ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(_mainViewModel.Member.Photo);
                            });
                        }
                    }, false);
        }

        public DelegateCommand NavigateToAboutCommand
        {
            get
            {
                // The third argument asks for modal navigation, so the about page is pushed
                // modally over the shell.
                return new DelegateCommand(async () =>
                {
                    _userDialogs.ShowLoading("Loading");
                    try
                    {
                        // A faulted navigation goes to the catch block, which hides the loading.
                        await _navigationService
                            .NavigateAsync("AboutPage", null, true);
                        _userDialogs.HideLoading();
                        IsPresented = false;
                    }
                    catch (Exception ex)
                    {
                        _userDialogs.HideLoading();
                        await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                        _logger.LogAction(ex, LogType.UIError);
                    }
                });
            }
        }

        public DelegateCommand NavigateToProfileCommand
        {
            get
            {
                // Follows the same pattern as the about command and pushes the profile page
                // modally.
                return new DelegateCommand(async () =>
                {
                    _userDialogs.ShowLoading("Loading Profile");
                    try
                    {
                        await _navigationService
                            .NavigateAsync("ProfilePage", null, true);
                        _userDialogs.HideLoading();

                        IsPresented = false;
                    }
                    catch (Exception ex)
                    {
                        _userDialogs.HideLoading();
                        await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                        _logger.LogAction(ex, LogType.UIError);
                    }
                });
            }
        }
        

        public DelegateCommand LogoutCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    _userDialogs.ShowLoading("Logging Out");
                    try
                    {
                        await _localAuthenticationManager.SignOut();
                        var navParams = new NavigationParameters();
                        navParams.Add(CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Logout);
                        await _navigationService.NavigateAsync($"app:///{nameof(WelcomePage)}",
                            navParams, null, false);
                        _userDialogs.HideLoading();
                        IsPresented = false;
                    }
                    catch (Exception ex)
                    {
                        _userDialogs.HideLoading();
                        await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                        _logger.LogAction(ex, LogType.UIError);
                    }
                });
            }
        }
    }
}
