/*
 * Shows the current member's non-private assignments as a list of clickable items, each with an
 * icon chosen by assignment type. The constructor pulls its services from the Unity container and
 * starts an async load. The load uses the member held by the main view model to request that
 * member's assignments and fills AssignmentsList. Tapping an item opens the assignment details
 * page, passing its id and type as navigation parameters. Failures are shown in an alert and
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Unity;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using RalraTix.ProfilePageAccordions;
using RalraTix.ViewModels.General;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Logger;

namespace RalraTix.ViewModels.ProfilePageAccordions
{
    public class AssignmentsViewModel : ControlViewModelBase, IEditable
    {
        #region Variables

        private readonly IAssignmentService _assignmentService;
        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;
        /// <summary>
        /// Stays null until the load succeeds with at least one public assignment.
        /// </summary>
        private List<ListItemViewModel<Assignment>> _assignmentsList;
        private bool _isEdit;

        #endregion

        #region Public Properties

        public List<ListItemViewModel<Assignment>> AssignmentsList
        {
            get { return _assignmentsList; }
            set
            {
                if (Equals(_assignmentsList, value))
                    return;
                _assignmentsList = value;
                RaisePropertyChanged(nameof(AssignmentsList));
            }
        }

        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                if (_isEdit == value)
                    return;
                _isEdit = value;
                RaisePropertyChanged(nameof(IsEdit));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// SetViewModel is async void, so the constructor returns before the assignments arrive;
        /// AssignmentsList is set later and announces itself through property change.
        /// </summary>
        public AssignmentsViewModel()
        {
            _assignmentService = UnityResolver.Instance.Resolve<IAssignmentService>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            _navigationService = UnityResolver.Instance.Resolve<INavigationService>();
            _userDialogs = UnityResolver.Instance.Resolve<IUserDialogs>();
            SetViewModel();
        }

        #endregion

        protected sealed override async void SetViewModel()
        {
            try
            {
                // Needs the main view model's Member to be set. When it is null, reading MemberId
                // throws, and the catch below turns that into a warning alert.
                var assignmentResponse = await _assignmentService.GetAssignmentList(_mainViewModel.Member.MemberId);
                if (!assignmentResponse.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Error",
                        !string.IsNullOrEmpty(assignmentResponse.ErrorMessage)
                            ? assignmentResponse.ErrorMessage
                            : "Error Getting Assignments",
                        "OK");
                    _logger.LogAction(
                        new Exception(!string.IsNullOrEmpty(assignmentResponse.ErrorMessage)
                            ? assignmentResponse.ErrorMessage
                            : "Error Getting Assignments"));
                    return;
                }
                // Private assignments are dropped here, so only entries whose IsPrivate is false
                // reach the list.
                var assignments = assignmentResponse.GetData(null).Where(x => x.IsPrivate == false).ToList();
                // An empty result leaves AssignmentsList untouched; for example, if all three
                // returned assignments are private, the list keeps its previous value, null on
                // first load.
                if (assignments != null && assignments.Count > 0)
                    AssignmentsList = assignments
                        .Select(o => new ListItemViewModel<Assignment>
                        {
                            Model = o,
                            ItemIcon = GetIcon(o.AssignmentType),
                            OnClickCommand = new DelegateCommand(() => { NavigateToAssignmentDetails(o); })
                        })
                        .ToList();
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("Warning", e.Message, "OK");
                _logger.LogAction(e);
            }
        }

        /// <summary>
        /// Builds the parameters the details page reads: a view action, plus the assignment's id
        /// and type, each keyed by the name of its enum member.
        /// </summary>
        private async void NavigateToAssignmentDetails(Assignment assignment)
        {
            var parameters = new NavigationParameters
            {
                {
                    AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentPageAction.ToString(),
                    AssignmentDetailsPageViewModel.AssignmentPageAction.ViewAssignment
                },
                {
                    AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentId.ToString(),
                    assignment.AssignmentId
                },
                {
                    AssignmentDetailsPageViewModel.NavigationParameterName.AssignmentType.ToString(),
                    assignment.AssignmentType
                }
            };
            // NavigateAsync is awaited, so HideLoading runs once navigation ends, and a failure is
            // shown and logged.
            _userDialogs.ShowLoading("Loading Assignment");
            try
            {
                await _navigationService.NavigateAsync("AssignmentDetailsPage", parameters, true, true);
            }
            catch (Exception e)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", e.Message, "OK");
                _logger.LogAction(e);
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Maps the type to an embedded image. Ship and any unrecognised value give the ship icon,
        /// and only Corporate gives the corporate icon.
        /// </summary>
        private static ImageSource GetIcon(int assignmentType)
        {
            switch (assignmentType)
            {
                case (int)AssignmentType.Ship:
                    return Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.AssignmentListPage.ShipIcon");
                case (int)AssignmentType.Corporate:
                    return Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.AssignmentListPage.CorporateIcon");
                default:
                    return Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.AssignmentListPage.ShipIcon");
            }
        }
    }
}
