/*
 * Hosts a tabbed dashboard where one PageName value decides which section is visible. Each tab
 * command first passes Prism navigation callbacks to the PreviousViewModel and CurrentViewModel
 * child view models, then switches CurrentPage. The CurrentPage setter re-raises change
 * notifications for every Show* flag. The hamburger command only publishes MenuButtonClickEvent
 * through the shared event aggregator, and the master-detail menu view model handles that event by
 * toggling its menu. Page-level navigation callbacks that reach the dashboard are forwarded to the
 * current child view model.
 */
using System;
using RalraTix.Common.Enums;
using RalraTix.Infrastructure;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

namespace RalraTix.ViewModels
{
    public class DashboardPageViewModel : ViewModelBase
    {
        private ViewModelBase _currentViewModel;

        /// <summary>
        /// Setting a new child view model also re-raises notifications for the tab commands. Each
        /// command getter builds a fresh DelegateCommand, so bound controls pick up new instances.
        /// </summary>
        public ViewModelBase CurrentViewModel
        {
            get { return _currentViewModel; }
            set
            {
                if (Equals(_currentViewModel, value)) return;
                _currentViewModel = value;
                RaisePropertyChanged(nameof(HomeTabCommand));
                RaisePropertyChanged(nameof(DocumentTabCommand));
                RaisePropertyChanged(nameof(AssignmentTabCommand));
                RaisePropertyChanged(nameof(CalendarTabCommand));
                RaisePropertyChanged(nameof(JobSearchTabCommand));
                RaisePropertyChanged(nameof(CurrentViewModel));
            }
        }
        private ViewModelBase _previousViewModel;
        /// <summary>
        /// Holds the view model that receives OnNavigatedFrom when a tab command runs. Changing it
        /// re-notifies the tab commands in the same way as CurrentViewModel.
        /// </summary>
        public ViewModelBase PreviousViewModel
        {
            get { return _previousViewModel; }
            set
            {
                if (Equals(_previousViewModel, value)) return;
                _previousViewModel = value;
                RaisePropertyChanged(nameof(HomeTabCommand));
                RaisePropertyChanged(nameof(DocumentTabCommand));
                RaisePropertyChanged(nameof(AssignmentTabCommand));
                RaisePropertyChanged(nameof(CalendarTabCommand));
                RaisePropertyChanged(nameof(JobSearchTabCommand));
                RaisePropertyChanged(nameof(PreviousViewModel));
            }
        }

        private readonly IEventAggregator _eventAggregator;

        public DashboardPageViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            SetViewModel();
        }

        /// <summary>
        /// Called from the constructor, it starts on the home section with the navigation bar
        /// hidden. If HomePage is already the field's default value, the CurrentPage setter returns
        /// early and raises nothing.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            CurrentPage = PageName.HomePage;
            HasNavigationBar = false;
        }

        private PageName _currentPage;

        /// <summary>
        /// The early return skips notifications when the page is unchanged. Otherwise SetProperty
        /// stores the value and all five Show* flags are announced as changed, so bindings re-read
        /// them.
        /// </summary>
        public PageName CurrentPage
        {
            get { return _currentPage; }
            set
            {
                if (_currentPage == value)
                    return;

                SetProperty(ref _currentPage, value);
                RaisePropertyChanged(nameof(ShowHomePage));
                RaisePropertyChanged(nameof(ShowDocumentPage));
                RaisePropertyChanged(nameof(ShowAssignmentPage));
                RaisePropertyChanged(nameof(ShowCalendarPage));
                RaisePropertyChanged(nameof(ShowJobSearchPage));
            }
        }

        /// <summary>
        /// Each Show* flag is computed only from CurrentPage. For example, after DocumentTabCommand
        /// runs, CurrentPage is DocumentListPage and ShowDocumentPage reads true.
        /// </summary>
        public bool ShowHomePage
        {
            get { return CurrentPage == PageName.HomePage; }
        }

        public bool ShowDocumentPage
        {
            get { return CurrentPage == PageName.DocumentListPage; }
        }

        public bool ShowAssignmentPage
        {
            get { return CurrentPage == PageName.AssignmentListPage; }
        }

        public bool ShowCalendarPage
        {
            get { return CurrentPage == PageName.CalendarListPage; }
        }

        public bool ShowJobSearchPage
        {
            get { return CurrentPage == PageName.JobsListPage; }
        }

        /// <summary>
        /// Every tab command keeps the same order: the navigation callbacks run on the child view
        /// models before CurrentPage changes. The string parameter is a navigation mode name, or
        /// null for a new navigation.
        /// </summary>
        public DelegateCommand<string> HomeTabCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    RaiseNavigationEvents(mode);
                    CurrentPage = PageName.HomePage;
                });
            }
        }

        public DelegateCommand<string> DocumentTabCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    RaiseNavigationEvents(mode);
                    CurrentPage = PageName.DocumentListPage;
                });
            }
        }

        public DelegateCommand<string> AssignmentTabCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    RaiseNavigationEvents(mode);
                    CurrentPage = PageName.AssignmentListPage;
                });
            }
        }

        public DelegateCommand<string> CalendarTabCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    RaiseNavigationEvents(mode);
                    CurrentPage = PageName.CalendarListPage;
                });
            }
        }

        public DelegateCommand<string> JobSearchTabCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    RaiseNavigationEvents(mode);
                    CurrentPage = PageName.JobsListPage;
                });
            }
        }

        /// <summary>
        /// The parameter is ignored. Publishing the payload-free event lets the menu view model,
        /// which subscribes on the same aggregator, toggle its flyout.
        /// </summary>
        public DelegateCommand<string> HamburgerIconCommand
        {
            get
            {
                return new DelegateCommand<string>((mode) =>
                {
                    _eventAggregator.GetEvent<MenuButtonClickEvent>().Publish();
                });
            }
        }

        /// <summary>
        /// Builds Prism parameters that hold the mode under "__NavigationMode", parsed by name. For
        /// example, "Back" becomes NavigationMode.Back and null becomes NavigationMode.New. A name
        /// that matches no member makes Enum.Parse throw before any callback runs. The previous
        /// view model is told it was left, then the current one gets OnNavigatingTo followed by
        /// OnNavigatedTo. Null view models are skipped.
        /// </summary>
        private void RaiseNavigationEvents(string mode)
        {
            var navigationParam = new NavigationParameters
            {
                {
                    "__NavigationMode",
                    Enum.Parse(typeof(NavigationMode), mode ?? NavigationMode.New.ToString())
                }
            };
            PreviousViewModel?.OnNavigatedFrom(navigationParam);
            CurrentViewModel?.OnNavigatingTo(navigationParam);
            CurrentViewModel?.OnNavigatedTo(navigationParam);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        /// <summary>
        /// The child view model is notified before the dashboard's own base handling runs.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            CurrentViewModel?.OnNavigatedTo(parameters);
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            CurrentViewModel?.OnNavigatedFrom(parameters);
            base.OnNavigatedFrom(parameters);
        }
    }
}
