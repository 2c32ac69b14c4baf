/*
 * Loads the current member's assignments from the assignment service and shows them as list rows,
 * each with an icon picked by assignment type. Loading happens when the view model is constructed,
 * and again when navigation asks for a reload or comes back to the page. After each load it also
 * rebuilds a list of assignment types with an "All" entry at the front and selects that entry.
 * Tapping a row opens the details page in view mode for that assignment, while the add command
 * opens the same page in add mode. Services are resolved from the Unity container before the first
 * load starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using RalraTix.Helpers;
using Prism.Commands;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Common.Enums;
using Prism.Services;
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;
using RalraTix.ViewModels;
using RalraTix.ViewModels.General;
using Xamarin.Forms;
using Forms9Patch;
using Unity;
using Prism.Navigation;
using Acr.UserDialogs;

namespace RalraTix
{
    public class AssignmentListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// These services are resolved in the constructor rather than passed in, so they are set
        /// before SetViewModel first runs.
        /// </summary>
        private readonly IAssignmentService _assignmentService;
        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly INavigationService _navigationService;
        private readonly ILogger _logger;
        private readonly IUserDialogs _userDialogs;
        #region Properties

        /// <summary>
        /// Holds a tapped row only briefly, because the setter puts it back to null once navigation
        /// has started.
        /// </summary>
        private ListItemViewModel<Assignment> _selectedAssignment;
        /// <summary>
        /// Reset to the "All" entry at the end of every load.
        /// </summary>
        private Setting _selectedAssignmentType;

        private ObservableCollection<ListItemViewModel<Assignment>> _assignmentsList;
        public ObservableCollection<ListItemViewModel<Assignment>> AssignmentsList
        {
            get { return _assignmentsList; }
            set
            {
                // ObservableCollection compares by reference here, so a new collection raises a
                // change even if it holds the same rows.
                if (Equals(_assignmentsList, value)) return;
                _assignmentsList = value;
                RaisePropertyChanged(() => AssignmentsList);
            }
        }

        private int _assignmentCount;
        /// <summary>
        /// Matches the rows from the last successful load and keeps its old value when the service
        /// call fails.
        /// </summary>
        public int AssignmentCount
        {
            get { return _assignmentCount; }
            set
            {
                if (_assignmentCount == value) return;
                _assignmentCount = value;
                RaisePropertyChanged(() => AssignmentCount);
            }
        }

        private List<Setting> _assignmentTypes;
        public List<Setting> AssignmentTypes
        {
            get { return _assignmentTypes; }
            set
            {
                if (Equals(_assignmentTypes, value)) return;
                _assignmentTypes = value;
                RaisePropertyChanged(() => AssignmentTypes);
            }
        }

        public Setting SelectedAssignmentType
        {
            get { return _selectedAssignmentType; }
            set
            {
                if (Equals(_selectedAssignmentType, value)) return;
                SetProperty(ref _selectedAssignmentType, value);
            }

        }

        /// <summary>
        /// A non-null value starts navigation to the details page, while null only clears the
        /// selection.
        /// </summary>
        public ListItemViewModel<Assignment> SelectedAssignment
        {
            get { return _selectedAssignment; }
            set
            {
                // Choosing the row that is already stored does nothing.
                if (Equals(_selectedAssignment, value)) return;
                if (value == null)
                {
                    SetProperty(ref _selectedAssignment, value);
                    // For some reason the two way binding stops updating when a blank item is sent
                    RaisePropertyChanged(() => AssignmentsList);
                    return;
                }

                if (_selectedAssignment == value) return;
                // Stored before the reset to null below, which then clears it so the same row can be
                // tapped again.
                SetProperty(ref _selectedAssignment, value);
                // Opens the details page in view mode. For example, a row whose model has
                // AssignmentId 12 sends the view action, 12 and that row's type.
                var aggregatedUserParameters = new NavigationParameters
                {
                    {
                        AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentPageAction.ToString(),
                        AssignmentDetailsPageViewModel.AssignmentPageAction.ViewAssignment
                    },
                    {
                        AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentId.ToString(),
                        value.Model.AssignmentId
                    },
                    {
                        AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentType.ToString(),
                        value.Model.AssignmentType
                    }
                };

                // The loading dialog covers the start of navigation and is hidden in finally
                // whether or not navigation throws.
                _userDialogs.ShowLoading("Loading Assignment");
                try
                {
                    // The third argument asks Prism for modal navigation.
                    _navigationService.NavigateAsync("AssignmentDetailsPage", aggregatedUserParameters, true);
                    // Re-enters this setter with null, which clears the stored selection.
                    SelectedAssignment = null;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    _userDialogs.HideLoading();
                }
            }
        }

        /// <summary>
        /// Builds a new command on each get. It sends only the add action, with no assignment id.
        /// </summary>
        public DelegateCommand AddNewAssignmentCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    var aggregatedUserParameters = new NavigationParameters
                    {
                        {
                            AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentPageAction.ToString(),
                            AssignmentDetailsPageViewModel.AssignmentPageAction.AddAssignment
                        }
                    };

                    _navigationService.NavigateAsync("AssignmentDetailsPage", aggregatedUserParameters, true);
                });
            }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Resolves every service from UnityResolver.Instance before calling SetViewModel, which
        /// reads the assignment service, main view model and dialogs.
        /// </summary>
        public AssignmentListPageViewModel()
        {
            _navigationService = Unity.UnityContainerExtensions.Resolve<INavigationService>(UnityResolver.Instance);
            _assignmentService = Unity.UnityContainerExtensions.Resolve<IAssignmentService>(UnityResolver.Instance);
            _mainViewModel = Unity.UnityContainerExtensions.Resolve<IMainViewModel>(UnityResolver.Instance);
            _pageDialogService = Unity.UnityContainerExtensions.Resolve<IPageDialogService>(UnityResolver.Instance);
            _logger = Unity.UnityContainerExtensions.Resolve<ILogger>(UnityResolver.Instance);
            _userDialogs = Unity.UnityContainerExtensions.Resolve<IUserDialogs>(UnityResolver.Instance);

            SetViewModel();
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Fetches the member's assignments and wraps each one as a row. On a failed response it
        /// alerts and logs instead. In both cases it then rebuilds the type list, and any exception
        /// goes to the catch.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            _userDialogs.ShowLoading("Loading");
            try
            {
                Title = "Assignment";
                // The member id comes from the shared main view model, so Member must be set
                // before this page loads.
                var response = await _assignmentService.GetAssignmentList(_mainViewModel.Member.MemberId);
                if (response.IsOK())
                {
                    // Rows are collected first and then assigned once, so the view gets a single
                    // list change instead of one per row.
                    var tmpAssignmentList = new ObservableCollection<ListItemViewModel<Assignment>>();
                    foreach (var match in response.GetData<List<Assignment>>(null))
                    {
                        tmpAssignmentList.Add(
                            new ListItemViewModel<Assignment>
                            {
                                Model = match,
                                ItemIcon = GetIcon(match.AssignmentType)
                            });
                    }
                    AssignmentsList = new ObservableCollection<ListItemViewModel<Assignment>>(tmpAssignmentList);
                    AssignmentCount = tmpAssignmentList.Count;
                }
                else
                {
                    // Shows the service's own error message when it has one, or the fixed text
                    // otherwise.
                    await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Assignment List", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Assignment List"));
                }
                // The type list is rebuilt after both a successful and a failed assignment load.
                AssignmentTypes = _mainViewModel.AssignmentTypes.JsonClone();
                // The "All" entry has LookupId -1. For example, types Ship and Corporate become
                // All, Ship, Corporate, and index 0 is then selected.
                AssignmentTypes.Insert(0, new Setting
                {
                    Value = "All",
                    LookupId = -1
                });
                // Raised again now that "All" is in the list, which the setter's change did not hold.
                RaisePropertyChanged(() => AssignmentTypes);
                SelectedAssignmentType = AssignmentTypes[0];
                // Hidden here on both the success and failure paths. On failure this happens after
                // the alert has been closed.
                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                // Hidden before the alert so the dialog does not cover it.
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }

        /// <summary>
        /// Maps the numeric type to an embedded image. Ship and Corporate get their own icons, and
        /// any other value, such as an unlisted number, falls back to the ship icon.
        /// </summary>
        private Xamarin.Forms.ImageSource GetIcon(int assignmentType)
        {
            switch (assignmentType)
            {
                case (int)AssignmentType.Ship:
                    return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.AssignmentListPage.ShipIcon");
                case (int)AssignmentType.Corporate:
                    return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.AssignmentListPage.CorporateIcon");
                default:
                    return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.AssignmentListPage.ShipIcon");
            }
        }
        #endregion Methods
        /// <summary>
        /// Prism calls this before the page is shown. Other arrivals, such as first navigation
        /// without a Reload action, keep the list from the constructor's load.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Reloads when the caller asks for Reload or when returning by back navigation, so
            // edits made on the details page show up here.
            if ((parameters.ContainsKey(CommonNavigationParameterName.PageAction.ToString()) &&
            (CommonPageAction)parameters[CommonNavigationParameterName.PageAction.ToString()] == CommonPageAction.Reload)
            || (parameters.ContainsKey("__NavigationMode") &&
            parameters.GetNavigationMode() == NavigationMode.Back))
            {
                SetViewModel();
            }
        }
    }
}
