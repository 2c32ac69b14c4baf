/*
 * Hosts one tab view at a time inside mainLayout and keeps each tab's view in a field, so that
 * returning to a tab reuses the same instance. Tab tap handlers and event aggregator messages both
 * go through AddPageToMainLayout. That method creates the view on first use or reuses the cached
 * one, swaps it into the layout, records the previous and current view models, and runs the tab's
 * command with the navigation mode.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraTix.Common.Enums;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using RalraTix.ViewModels;
using Xamariners.Core.Shared.Common.Logger;
using Prism.Events;

namespace RalraTix.Views
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Each cached tab view stays null until its tab is first shown, and it is kept after being
        /// removed from the layout.
        /// </summary>
        private HomePage _homePage;
        private DocumentListPage _documentListPage;
        private CalendarListPage _calendarPage;
        private AssignmentListPage _assignmentListPage;
        private JobsListPage _jobListPage;

        private readonly IUserDialogs _userDialogs;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Null whenever BindingContext is not a DashboardPageViewModel.
        /// </summary>
        private DashboardPageViewModel PageModel => BindingContext as DashboardPageViewModel;


        public DashboardPage(IUserDialogs userDialogs, IPageDialogService pageDialogService, ILogger logger,IEventAggregator eventAggregator)
        {
            InitializeComponent();
            _userDialogs = userDialogs;
            _pageDialogService = pageDialogService;
            _logger = logger;
            _eventAggregator = eventAggregator;
            
            // BindingContext must already be a DashboardPageViewModel at this point; otherwise
            // PageModel is null and the constructor throws.
            NavigationPage.SetHasNavigationBar(this, PageModel.HasNavigationBar);
            // The try path in AddPageToMainLayout never awaits, so the home view is in place and
            // cached before this call returns.
            SetHomePageUi();
            SetNavigation();
        }

        private void SetNavigation()
        {
            // Passing false holds this page weakly, so a dashboard left behind (e.g. by a logout)
            // stops handling the event once it is collected. A PageName value outside the listed
            // cases throws.
            _eventAggregator.GetEvent<DashBoardTabClickEvent>().Subscribe((parameter) =>
            {
                switch (parameter)
                {
                    case PageName.DocumentListPage:
                        // As a tap on the tab, so the cached field keeps a page created here.
                        Document_Clicked(null, null);
                        break;
                    case PageName.CalendarListPage:
                        Calendar_Clicked(null, null);
                        break;
                    case PageName.JobsListPage:
                        break;
                    case PageName.HomePage:
                        break;
                    case PageName.AssignmentListPage:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null);
                }
            }, false);
        }

        private void SetHomePageUi()
        {
            Home_Clicked(null, null);
        }

        private async void Home_Clicked(object sender, EventArgs e)
        {
            _homePage = await AddPageToMainLayout(_homePage, PageModel.HomeTabCommand);
        }

        private async void Document_Clicked(object sender, EventArgs e)
        {
            _documentListPage = await AddPageToMainLayout(_documentListPage, PageModel.DocumentTabCommand);
        }

        private async void Assignmment_Clicked(object sender, EventArgs e)
        {
            _assignmentListPage = await AddPageToMainLayout(_assignmentListPage, PageModel.AssignmentTabCommand);
        }

        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            _calendarPage = await AddPageToMainLayout(_calendarPage, PageModel.CalendarTabCommand);
        }

        private async void JobSearch_Clicked(object sender, EventArgs e)
        {
            _jobListPage = await AddPageToMainLayout(_jobListPage, PageModel.JobSearchTabCommand);
        }


        /// <summary>
        /// A null page means first use: a new T is built with its parameterless constructor and the
        /// mode is New; otherwise the cached instance is reused with mode Back.
        /// </summary>
        private async Task<T> AddPageToMainLayout<T>(T page, DelegateCommand<string> command) where T : ContentView
        {
            try
            {
                var pageNavigationMode = NavigationMode.Back;
                if (page == null)
                {
                    pageNavigationMode = NavigationMode.New;
                    page = Activator.CreateInstance<T>();
                }

                // These bounds and flags put the view at the origin and stretch it to the full
                // width and height of mainLayout.
                AbsoluteLayout.SetLayoutBounds(page, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(page, AbsoluteLayoutFlags.SizeProportional);
                // Re-showing the tab that is already displayed skips the clear, so the view is not
                // detached and re-added.
                if (!mainLayout.Children.Contains(page))
                {
                    mainLayout.Children.Clear();
                    mainLayout.Children.Add(page);
                }

                // Tapping the same tab twice leaves Previous and Current pointing at the same view
                // model.
                PageModel.PreviousViewModel = PageModel.CurrentViewModel;
                // A BindingContext that is not a ViewModelBase throws here and ends up in the
                // catch block.
                PageModel.CurrentViewModel = (ViewModelBase)page?.BindingContext;

                // The command receives "New" on the first visit and "Back" on later visits.
                command?.Execute(pageNavigationMode.ToString());
                return page;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Error);
                // A view created before the failure is still returned, so the caller's field
                // caches it.
                return page;
            }
        }
    }
}
