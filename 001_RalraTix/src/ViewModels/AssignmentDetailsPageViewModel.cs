/*
 * Drives a page that shows, creates and edits one assignment, switching between view, add and edit
 * modes and sending the result to an assignment service. OnNavigatingTo reads the mode from the
 * navigation parameters. In view mode ViewAssignment loads the record and maps its lookup ids back
 * onto the selected picker settings and the rank and vessel autocomplete models; in add mode the
 * page starts from a blank assignment. The Selected* setters copy each chosen setting into
 * Assignment, so Assignment must exist before they run. The assignment type decides the ship
 * template flag, which controls autocomplete setup and which fields ValidateOnSave checks before
 * Save calls add or modify and refreshes the member's sea time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using Xamariners.Core.Shared.Common.Logger;
using Xamariners.Core.Shared.Infrastructure.ViewModels;
using Xamariners.Core.Shared.Interface;
using RalraTix.Common.Enums;
using RalraTix.Common.Validation;
using RalraTix.Controls;
using RalraTix.Helpers;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using Xamariners.Core.Shared.Common.Helpers;
using Acr.UserDialogs;

namespace RalraTix.ViewModels
{
    public class AssignmentDetailsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The keys are read through ToString(), so each member's name is the literal navigation
        /// parameter key the caller must use; renaming a member changes the key. OnNavigatingTo
        /// reads AssignmentPageAction, AssignmentId and AssignmentType.
        /// </summary>
        public enum NavigationParameterName
        {
            AssignmentPageAction,
            AssignmentId,
            AssignmentType,
            ServiceProvider,
            Assignment
        }

        /// <summary>
        /// OnNavigatingTo acts on ViewAssignment and AddAssignment and leaves the page untouched
        /// for any other value. EditAssignment is entered only through EditAssignmentCommand.
        /// CurrentActiveAssignmentView holds one of these values, and Save and CancelCommand branch
        /// on it.
        /// </summary>
        public enum AssignmentPageAction
        {
            ViewAssignment,
            EditAssignment,
            AddAssignment,
            ServiceProviderSelected
        }

        /// <summary>
        /// These titles go into AddViewEditPageTitle whenever the mode changes, so the page heading
        /// follows CurrentActiveAssignmentView.
        /// </summary>
        public const string PageTitleStringViewAssignment = "View Assignment";
        public const string PageTitleStringAddAssignment = "Add Assignment";
        public const string PageTitleStringEditAssignment = "Edit Assignment";

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMainViewModel _mainViewModel;
        private readonly ILogger _logger;
        private readonly IAssignmentService _assignmentService;
        private readonly IUserDialogs _userDialogs;
        private readonly IMemberService _memberService;
        private readonly IRalraTixClientState _state;
        /// <summary>
        /// Besides the property itself, the setter raises change notifications for several command
        /// properties. Each command property builds a new command on every read, so the
        /// notification makes bindings fetch fresh commands for the new assignment.
        /// </summary>
        [RecursiveValidation]
        public Assignment Assignment {
            get { return _assignment; }
            set {
                if (Equals(_assignment, value)) return;
                _assignment = value;
                RaisePropertyChanged("EnabledOrDisableIsPrivateCommand");
                RaisePropertyChanged ("SaveCommand");
                RaisePropertyChanged("EditAssignmentCommand");
                RaisePropertyChanged ("Assignment");
            }
        }

        public string AddViewEditPageTitle {
            get { return _addViewEditPageTitle; }
            set {
                if (string.Equals(_addViewEditPageTitle, value)) return;
                _addViewEditPageTitle = value;
                RaisePropertyChanged ("AddViewEditPageTitle");
            }
        }

        public AssignmentPageAction CurrentActiveAssignmentView {
            get { return _currentActiveAssignmentView; }
            set {
                if (_currentActiveAssignmentView == value) return;
                _currentActiveAssignmentView = value;
                RaisePropertyChanged ("CurrentActiveAssignmentView");
            }
        }

        public bool IsEdit {
            get { return _isEdit; }
            set {
                if (_isEdit == value) return;
                _isEdit = value;
                RaisePropertyChanged ("IsEdit");
            }
        }

        /// <summary>
        /// True when the chosen assignment type is Ship, and true by default from SetViewModel. It
        /// decides whether the department and vessel type setters, EditAssignmentCommand and
        /// ViewAssignment re-initialise the rank and vessel autocompletes, and which branch of
        /// fields ValidateOnSave requires.
        /// </summary>
        public bool AddAssignmentTemplate1IsActive {
            get { return _addAssignmentTemplate1IsActive; }
            set {
                if (_addAssignmentTemplate1IsActive == value) return;
                _addAssignmentTemplate1IsActive = value;
                RaisePropertyChanged("SaveCommand");
                RaisePropertyChanged("EditAssignmentCommand");
                RaisePropertyChanged ("AddAssignmentTemplate1IsActive");
            }
        }

        public List<Setting> AssignmentTypeList {
            get { return _assignmentTypeList; }
            set {
                if (Equals(_assignmentTypeList, value)) return;
                _assignmentTypeList = value;
                RaisePropertyChanged ("AssignmentTypeList");
            }
        }

        public List<Setting> DepartmentList {
            get { return _departmentList; }
            set {
                if (Equals(_departmentList, value)) return;
                _departmentList = value;
                RaisePropertyChanged ("DepartmentList");
            }
        }

        public List<Setting> VesselTypeList {
            get { return _vesselTypeList; }
            set {
                if (Equals(_vesselTypeList, value)) return;
                _vesselTypeList = value;
                RaisePropertyChanged ("VesselTypeList");
            }
        }

        public List<Setting> CountryList {
            get { return _countryList; }
            set {
                if (Equals(_countryList, value)) return;
                _countryList = value;
                RaisePropertyChanged ("CountryList");
            }
        }

        public AutoCompleteViewModel RankAutoCompleteViewModel {
            get { return _rankAutoCompleteViewModel; }
            set {
                if (Equals(_rankAutoCompleteViewModel, value)) return;
                _rankAutoCompleteViewModel = value;
                RaisePropertyChanged("AddRotationalAssignmentCommand");
                RaisePropertyChanged ("SaveCommand");
                RaisePropertyChanged("EditAssignmentCommand");
                RaisePropertyChanged ("RankAutoCompleteViewModel");
            }
        }

        public AutoCompleteViewModel VesselAutoCompleteViewModel {
            get { return _vesselAutoCompleteViewModel; }
            set {
                if (Equals(_vesselAutoCompleteViewModel, value)) return;
                _vesselAutoCompleteViewModel = value;
                RaisePropertyChanged ("SaveCommand");
                RaisePropertyChanged("EditAssignmentCommand");
                RaisePropertyChanged ("VesselAutoCompleteViewModel");
            }
        }

        /// <summary>
        /// Callers replace this collection with a new instance instead of only mutating it. The
        /// Equals check compares references, so a new instance is what makes the setter raise its
        /// notifications, including those for the command properties that depend on the rows.
        /// </summary>
        public ObservableCollection<Rotational> RotationalAssignments {
            get { return _rotationalAssignments; }
            set {
                if (Equals(_rotationalAssignments, value)) return;
                _rotationalAssignments = value;
                RaisePropertyChanged("AddRotationalAssignmentCommand");
                RaisePropertyChanged ("SaveCommand");
                RaisePropertyChanged("DeleteRotationalCommand");
                RaisePropertyChanged ("RotationalAssignments");
            }
        }

        /// <summary>
        /// GenerateRotationalAssignments stores a callback here that hides the loading indicator it
        /// has just shown, so whoever invokes the callback closes that indicator.
        /// </summary>
        public Action OnAddRotationalAssignmentsComplete {
            get { return _onAddRotationalAssignmentsComplete; }
            set {
                if (Equals(_onAddRotationalAssignmentsComplete, value)) return;
                _onAddRotationalAssignmentsComplete = value;
                RaisePropertyChanged ("OnAddRotationalAssignmentsComplete");
            }
        }

        /// <summary>
        /// The chosen setting's LookupId is written into Assignment.AssignmentType before the
        /// backing field is set. The template flag is then recomputed: a LookupId equal to
        /// (int)AssignmentType.Ship turns the ship template on, and any other value turns it off.
        /// </summary>
        [Required(ErrorMessage = "The Assignment Type field is required")]
        public Setting SelectedAssignmentType {
            get { return _selectedAssignmentType; }
            set {
                if (Equals(_selectedAssignmentType, value)) return;
                // Null is ignored, so clearing the picker keeps the previous selection and the
                // values already copied into Assignment.
                if (value == null || value == _selectedAssignmentType) return;
                Assignment.AssignmentType = value.LookupId;
                SetProperty (ref _selectedAssignmentType, value);
                AddAssignmentTemplate1IsActive = value.LookupId == (int)AssignmentType.Ship;
            }
        }

        /// <summary>
        /// Copies the department name and id into Assignment. With the ship template active, the
        /// rank autocomplete is then re-initialised in Rank mode with the new department id, and
        /// that id is also stored as its ParentId.
        /// </summary>
        [Required(ErrorMessage = "The Department field is required")]
        public Setting SelectedDepartment {
            get { return _selectedDepartment; }
            set {
                if (Equals(_selectedDepartment, value)) return;
                if (value == null || value == _selectedDepartment) return;
                Assignment.Department = value.Value;
                Assignment.DepartmentId = value.LookupId;
                SetProperty (ref _selectedDepartment, value);
                if (AddAssignmentTemplate1IsActive) {
                    RankAutoCompleteViewModel.Init (SearchMode.Rank, Assignment.DepartmentId);
                    RankAutoCompleteViewModel.ParentId = value.LookupId;
                }
            }
        }

        /// <summary>
        /// Copies the vessel type name and id into Assignment. With the ship template active, the
        /// vessel autocomplete is re-initialised in Vessel mode with the new vessel type id, which
        /// also becomes its ParentId.
        /// </summary>
        [Required(ErrorMessage = "The Vessel Type field is required")]
        public Setting SelectedVesselType {
            get { return _selectedVesselType; }
            set {
                if (Equals(_selectedVesselType, value)) return;
                if (value == null || value == _selectedVesselType) return;
                Assignment.VesselType = value.Value;
                Assignment.VesselTypeId = value.LookupId;
                SetProperty (ref _selectedVesselType, value);
                if (AddAssignmentTemplate1IsActive) {
                    VesselAutoCompleteViewModel.Init (SearchMode.Vessel, Assignment.VesselTypeId);
                    VesselAutoCompleteViewModel.ParentId = value.LookupId;
                }
            }
        }

        /// <summary>
        /// Copies the country name and id into Assignment. No autocomplete depends on it; the
        /// country is required only when the ship template is off.
        /// </summary>
        [Required(ErrorMessage = "The Country field is required")]
        public Setting SelectedCountry {
            get { return _selectedCountry; }
            set {
                if (Equals(_selectedCountry, value)) return;
                if (value == null || value == _selectedCountry) return;
                Assignment.Country = value.Value;
                Assignment.CountryId = value.LookupId;
                SetProperty (ref _selectedCountry, value);
            }
        }

        private Assignment _assignment;
        private string _addViewEditPageTitle;
        private AssignmentPageAction _currentActiveAssignmentView;
        private bool _isEdit;
        private bool _addAssignmentTemplate1IsActive;
        private List<Setting> _assignmentTypeList;
        private List<Setting> _departmentList;
        private List<Setting> _vesselTypeList;
        private List<Setting> _countryList;
        private AutoCompleteViewModel _rankAutoCompleteViewModel;
        private AutoCompleteViewModel _vesselAutoCompleteViewModel;

        private ObservableCollection<Rotational> _rotationalAssignments;
        private Setting _selectedAssignmentType;
        private Setting _selectedDepartment;
        private Setting _selectedVesselType;
        private Setting _selectedCountry;
        private Action _onAddRotationalAssignmentsComplete;


        /// <summary>
        /// Keeps the injected services for later calls, then SetViewModel prepares the
        /// autocompletes, picker lists and empty rotational collection before any navigation
        /// arrives.
        /// </summary>
        public AssignmentDetailsPageViewModel (INavigationService navigationService,
                                               IPageDialogService pageDialogService,
                                               IMainViewModel mainViewModel,
                                               IAssignmentService assignmentService,
                                               ILogger logger,
                                               IUserDialogs userDialogs,
                                               IMemberService memberService,
                                               IRalraTixClientState state) {

            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _mainViewModel = mainViewModel;
            _assignmentService = assignmentService;
            _logger = logger;
            _userDialogs = userDialogs;
            _memberService = memberService;
            _state = state;
            SetViewModel ();
        }

        /// <summary>
        /// The picker lists are the main view model's list references taken at construction. The
        /// ship template starts active, and RotationalAssignments starts as an empty collection so
        /// Add, Clear and Count work before any assignment is loaded.
        /// </summary>
        protected sealed override void SetViewModel () {

            RankAutoCompleteViewModel = new AutoCompleteViewModel ();
            VesselAutoCompleteViewModel = new AutoCompleteViewModel ();

            AddAssignmentTemplate1IsActive = true;
            AssignmentTypeList = _mainViewModel.AssignmentTypes;
            DepartmentList = _mainViewModel.Departments;
            VesselTypeList = _mainViewModel.VesselTypes;
            CountryList = _mainViewModel.Countries;
            RotationalAssignments = new ObservableCollection<Rotational> ();
        }

        /// <summary>
        /// Without an AssignmentPageAction parameter the page keeps its current state. The
        /// parameter values are cast directly, so the caller must pass an AssignmentPageAction and,
        /// for viewing, int AssignmentId and AssignmentType values; any other type throws
        /// InvalidCastException.
        /// </summary>
        public override async void OnNavigatingTo (NavigationParameters parameters) {

            base.OnNavigatingTo (parameters);
            if (!parameters.ContainsKey (NavigationParameterName.AssignmentPageAction.ToString ())) return;
            var checkValue = (AssignmentPageAction) parameters[NavigationParameterName.AssignmentPageAction.ToString ()];


            switch (checkValue) {
            case AssignmentPageAction.ViewAssignment:
                var assignmentId = (int) parameters[NavigationParameterName.AssignmentId.ToString ()];
                var assignmentType = (int) parameters[NavigationParameterName.AssignmentType.ToString ()];
                await ViewAssignment (assignmentId, assignmentType);

                break;
            case AssignmentPageAction.AddAssignment:

                // A fresh Assignment is created first because the setters and commands below write
                // into it.
                Assignment = new Assignment ();
                AddViewEditPageTitle = PageTitleStringAddAssignment;
                CurrentActiveAssignmentView = AssignmentPageAction.AddAssignment;
                RankAutoCompleteViewModel.Init (SearchMode.Rank);
                VesselAutoCompleteViewModel.Init (SearchMode.Vessel);
                // A default frequency of one week means generated rotational periods are 7 days
                // long unless the user changes it.
                Assignment.RotationalUnitInWeeks = 1;
                RotationalAssignments = new ObservableCollection<Rotational> ();
                // IsEdit set to true opens the form for input immediately, since add mode has
                // nothing to view.
                IsEdit = true;
                break;
            }
        }

        /// <summary>
        /// Adds a row that carries only the currently selected rank and no dates. ValidateOnSave
        /// rejects rows missing either date, so these rows need dates before saving.
        /// </summary>
        public DelegateCommand AddRotationalAssignmentCommand => new DelegateCommand(() =>
        {
            RotationalAssignments.Add(new Rotational {
                RankName = RankAutoCompleteViewModel.SelectedSearchResult
            });
            // Copying into a new collection gives the setter a new reference, so it raises its
            // notifications.
            RotationalAssignments = new ObservableCollection<Rotational>(RotationalAssignments);
        });

        /// <summary>
        /// Flips IsPrivate directly on the assignment; nothing else on the page depends on the
        /// value.
        /// </summary>
        public DelegateCommand EnabledOrDisableIsPrivateCommand => new DelegateCommand(() =>
        {
            Assignment.IsPrivate = !Assignment.IsPrivate;
        });

        /// <summary>
        /// In edit mode, cancelling returns to view mode and reloads the assignment from the
        /// service by its id and type, which replaces any unsaved edits. In add mode it closes the
        /// modal page without a reload parameter. In view mode it does nothing.
        /// </summary>
        public DelegateCommand CancelCommand => new DelegateCommand(async () =>
        {
            switch (CurrentActiveAssignmentView)
            {
                case AssignmentPageAction.EditAssignment:

                    AddViewEditPageTitle = PageTitleStringViewAssignment;
                    IsEdit = false;
                    CurrentActiveAssignmentView = AssignmentPageAction.ViewAssignment;
                    await ViewAssignment(Assignment.AssignmentId, Assignment.AssignmentType);
                    break;
                case AssignmentPageAction.AddAssignment:

                    await _navigationService.GoBackAsync (useModalNavigation: true, animated: true);
                    break;
            }
        });

        /// <summary>
        /// Pairs Save with ValidateOnSave. ValidateOnSave also writes the member, rank, vessel and
        /// rotational values into Assignment, so Assignment holds them each time it runs.
        /// </summary>
        public XDelegateCommand SaveCommand => new XDelegateCommand(Save, ValidateOnSave);

        /// <summary>
        /// Switches to edit mode on the assignment already loaded. With the ship template active,
        /// both autocompletes are re-initialised with the assignment's current department and
        /// vessel type ids.
        /// </summary>
        public DelegateCommand EditAssignmentCommand => new DelegateCommand(() =>
        {
            AddViewEditPageTitle = PageTitleStringEditAssignment;
            IsEdit = true;
            CurrentActiveAssignmentView = AssignmentPageAction.EditAssignment;
            if (AddAssignmentTemplate1IsActive) {
                RankAutoCompleteViewModel.Init(SearchMode.Rank, Assignment.DepartmentId);
                VesselAutoCompleteViewModel.Init(SearchMode.Vessel, Assignment.VesselTypeId);
            }
        });

        /// <summary>
        /// Closes the modal page and passes the Reload page action back to the previous page.
        /// </summary>
        public DelegateCommand GoBackCommand => new DelegateCommand(() =>
        {

            var goBackParams = new NavigationParameters
            {
                { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload }
            };
            _navigationService.GoBackAsync(goBackParams, useModalNavigation: true, animated: true);
        });

        /// <summary>
        /// Deletion runs only when the user answers YES. A failed response hides the indicator,
        /// shows the service's error message and logs it, and the page stays open. Success
        /// navigates back with the Reload action and then hides the indicator. Any thrown exception
        /// is shown and logged the same way.
        /// </summary>
        public DelegateCommand DeleteAssignmentCommand => new DelegateCommand(async () =>
        {
            try {
                var deleteAssignment = await _pageDialogService.DisplayAlertAsync("Are you sure you want to delete this assignment?", "(By clicking on yes, the entire assignment will be permanently deleted)",
                "YES", "NO");
                if (!deleteAssignment) return;
                _userDialogs.ShowLoading("Deleting Assignment");
                var response = await _assignmentService.DeleteAssignment(_mainViewModel.Member.MemberId, Assignment.AssignmentId, Assignment.AssignmentType);
                if (!response.IsOK()) {
                    _userDialogs.HideLoading ();
                    await _pageDialogService.DisplayAlertAsync("Warning", response.ErrorMessage, "OK");
                    _logger.LogAction(new Exception(response.ErrorMessage));
                    return;
                }
                var goBackParams = new NavigationParameters
                {
                    { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload}
                };
                await _navigationService.GoBackAsync(goBackParams, useModalNavigation: true, animated: true);
                _userDialogs.HideLoading();
            } catch (Exception ex) {
                _userDialogs.HideLoading ();
                await _pageDialogService.DisplayAlertAsync ("Warning", ex.Message, "OK");
                _logger.LogAction (ex);
            }
        });

        /// <summary>
        /// The parameter must be "true" or "false"; bool.Parse throws on anything else. "true"
        /// flips IsRotational. "false" keeps the current flag and only re-checks the range, then
        /// regenerates or clears the periods.
        /// </summary>
        public DelegateCommand<string> EnabledOrDisableRotationalCommand => new DelegateCommand<string>(async (changeState) =>
        {
            var changeStateBool = bool.Parse(changeState);
            if (changeStateBool) {
                Assignment.IsRotational = !Assignment.IsRotational;
            }

            // The check passes when rotation is off. When rotation is on, both dates must be set
            // and at most 365 days apart. For example, dates 365 days apart pass, while 366 days
            // apart fail and switch rotation back off.
            var rotationalDateRangeIsOk = !Assignment.IsRotational || (Assignment.StartDate != null && Assignment.EndDate != null &&
                                      (Assignment.EndDate - Assignment.StartDate)?.TotalDays <= 365);
            if(!rotationalDateRangeIsOk)
            {
                Assignment.IsRotational = false;
                await _pageDialogService.DisplayAlertAsync("Warning", "For rotational assignments, the range between start date and end date must be less than 1 year.", "OK");
                return;
            }

            if (Assignment.IsRotational) {
                await GenerateRotationalAssignments ();
            }

            else {
                RotationalAssignments.Clear ();
            }
        });

        /// <summary>
        /// Rebuilds the whole list of periods from the assignment dates, replacing any rows that
        /// were added or edited by hand. A frequency of 0 returns before the loading indicator is
        /// shown and leaves the existing rows unchanged.
        /// </summary>
        private async Task GenerateRotationalAssignments () {

            if (Assignment.RotationalUnitInWeeks == 0) return;
            _userDialogs.ShowLoading ("Loading Rotational Assignments");
            OnAddRotationalAssignmentsComplete = () => {
                _userDialogs.HideLoading ();
            };
            try {
                // The interval length is the frequency in weeks times 7 days; for example, 2 weeks
                // gives 14-day intervals. A null start or end date makes the cast throw, and the
                // catch below shows that message.
                var intervalDates = DateHelpers.GetIntervalDates (
                    (DateTime) Assignment.StartDate,
                    (DateTime) Assignment.EndDate,
                    Assignment.RotationalUnitInWeeks * 7);
                var rotationalAssignments = new List<Rotational> ();
                // Each interval pair from DateHelpers, with Key as the start and Value as the end,
                // becomes one period tagged with the rank currently selected in the autocomplete.
                foreach (var intervalDate in intervalDates) {
                    rotationalAssignments.Add (new Rotational {
                        RankName = RankAutoCompleteViewModel.SelectedSearchResult,
                        StartDate = intervalDate.Key,
                        EndDate = intervalDate.Value
                    });
                }
                RotationalAssignments = new ObservableCollection<Rotational> (rotationalAssignments);
            } catch (Exception ex) {
                // On failure the indicator is hidden here. On success it is left for the
                // OnAddRotationalAssignmentsComplete callback to close.
                _userDialogs.HideLoading ();
                await _pageDialogService.DisplayAlertAsync ("Warning", ex.Message, "OK");
                _logger.LogAction (ex);
            }
        }

        /// <summary>
        /// Warns only; it does not change either date. When either date is null the lifted
        /// comparison is false, so no warning appears.
        /// </summary>
        public DelegateCommand ValidateEndDateCommand => new DelegateCommand(async () =>
        {
            if (Assignment.EndDate <= Assignment.StartDate) {
                await _pageDialogService.DisplayAlertAsync("Warning", "End Date must be greater than Start date", "OK");
            }
        });

        /// <summary>
        /// A null index is ignored. Any other index is passed to RemoveAt, so it must point to an
        /// existing row or RemoveAt throws.
        /// </summary>
        public DelegateCommand<int?> DeleteRotationalCommand => new DelegateCommand<int?>(
            (int? rowIndex) => {
                if (rowIndex == null) return;
                if (RotationalAssignments.Count > 0) {
                    RotationalAssignments.RemoveAt (rowIndex.Value);
                    // A new collection instance makes the setter raise its change notifications.
                    RotationalAssignments = new ObservableCollection<Rotational> (RotationalAssignments);
                }
            });

        /// <summary>
        /// The parameter is parsed as an int step, so non-numeric text throws. A step of -1 is
        /// applied only while the frequency is above 0, so it never drops below zero this way. Any
        /// other step is added as it stands, for example "1" takes 3 weeks to 4.
        /// </summary>
        public DelegateCommand<string> IncrementOrDecrementFrequencyCommand => new DelegateCommand<string>(async (value) =>
        {
            var step = int.Parse(value);
            if(step == -1) {
                if (Assignment.RotationalUnitInWeeks > 0) {
                    Assignment.RotationalUnitInWeeks += step;
                }
            } else {
                Assignment.RotationalUnitInWeeks += step;
            }
            
            // Periods are rebuilt on every change of a rotational assignment.
            if (Assignment.IsRotational)
                await GenerateRotationalAssignments();
        });

        /// <summary>
        /// Copies the member id, rank and vessel details and rotational rows into Assignment before
        /// validating, so it relies on both autocompletes having a non-null Item. For the vessel,
        /// the existing entry and the new entry each get their own id and name fields; for the
        /// rank, the existing entry supplies RankId and RankName and a new entry goes to
        /// RankOthers.
        /// </summary>
        private bool ValidateOnSave () {


            Assignment.MemberId = _mainViewModel.Member.MemberId;
            Assignment.VesselId = VesselAutoCompleteViewModel.Item.ExisitingEntryId;
            Assignment.Vessel = VesselAutoCompleteViewModel.Item.ExisitingEntry;
            Assignment.VesselExId = VesselAutoCompleteViewModel.Item.NewEntryId;
            Assignment.VesselEx = VesselAutoCompleteViewModel.Item.NewEntry;
            Assignment.RankId = RankAutoCompleteViewModel.Item.ExisitingEntryId;
            Assignment.RankName = RankAutoCompleteViewModel.Item.ExisitingEntry;
            Assignment.RankOthers = RankAutoCompleteViewModel.Item.NewEntry;
            Assignment.RotationalAssignments = RotationalAssignments;
            // propertyAlias maps a property key to the label used in messages. customValidations
            // holds (key, passed, message) triples. dictionaryProperties maps each required
            // property's name or dotted path to the object that owns it.
            var propertyAlias = new Dictionary<string, string>();
            var customValidations = new List<Tuple<string, bool, string>>();

            var dictionaryProperties = new Dictionary<string, object>()
            {
                { $"{nameof(SelectedAssignmentType)}", this },
                { $"{nameof(Assignment.Company)}", Assignment },
                { $"{nameof(SelectedDepartment)}", this },
                { $"{nameof(Assignment.StartDate)}", Assignment },
                { $"{nameof(Assignment.EndDate)}", Assignment }
            };
            // Equal start and end dates pass this check. If either date is null, the lifted >=
            // gives false and the check fails.
            customValidations.Add (new Tuple<string, bool, string> ($"{nameof(Assignment.EndDate)}",
                Assignment.EndDate >= Assignment.StartDate,
                "End Date must be greater than Start date"));
            // Fails when any row lacks a start or end date; an empty list passes.
            customValidations.Add (new Tuple<string, bool, string> ($"{nameof(Assignment.RotationalAssignments)}",
                !Assignment.RotationalAssignments.Any (x => x.StartDate == null || x.EndDate == null),
                "Rotational Assignments must have a Start and End date"));

            // With the ship template active, the rank, vessel name, vessel type and port of
            // registry are also required. Otherwise the country, location and job title are
            // required instead. The assignment type, company, department and both dates are
            // checked in both cases.
            if (AddAssignmentTemplate1IsActive) {
                dictionaryProperties.Add ($"{nameof(RankAutoCompleteViewModel)}.{nameof(RankAutoCompleteViewModel.SelectedSearchResult)}",
                    RankAutoCompleteViewModel);
                dictionaryProperties.Add ($"{nameof(VesselAutoCompleteViewModel)}.{nameof(VesselAutoCompleteViewModel.SelectedSearchResult)}",
                    VesselAutoCompleteViewModel);
                dictionaryProperties.Add ($"{nameof(SelectedVesselType)}", this);
                dictionaryProperties.Add ($"{nameof(Assignment.PortOfRegistry)}", Assignment);
                propertyAlias.Add ($"{nameof(Assignment.PortOfRegistry)}", "Flag");
                propertyAlias.Add ($"{nameof(VesselAutoCompleteViewModel)}.{nameof(VesselAutoCompleteViewModel.SelectedSearchResult)}", "Vessel Name");
                propertyAlias.Add ($"{nameof(RankAutoCompleteViewModel)}.{nameof(RankAutoCompleteViewModel.SelectedSearchResult)}", "Rank");

            }
            else {
                dictionaryProperties.Add ($"{nameof(SelectedCountry)}", this);
                dictionaryProperties.Add ($"{nameof(Assignment.Location)}", Assignment);
                dictionaryProperties.Add ($"{nameof(Assignment.JobTitle)}", Assignment);
            }
            // The base class's Validate decides the result from the three collections built above.
            return Validate (dictionaryProperties, propertyAlias, customValidations);
        }

        /// <summary>
        /// Shows the loading indicator, then dispatches on the current mode; only the edit and add
        /// modes save anything. The two save helpers report a failed response with a dialog rather
        /// than throwing, so the sea time refresh below runs whether or not the save succeeded.
        /// </summary>
        private async void Save () {
            _userDialogs.ShowLoading ("Saving Assignment");
            try {
                switch (CurrentActiveAssignmentView) {
                case AssignmentPageAction.EditAssignment:
                    await EditAssignmentSave();
                    break;
                case AssignmentPageAction.AddAssignment:
                    await AddAssignmentSave();
                    break;
                }

                // The summary string is parsed into an int array stored on the member in client
                // state, which must be a Member for the cast. An empty or failed response sets
                // SeaTime to null.
                var response = await _memberService.GetSeaTimeSummary(_mainViewModel.Member.MemberId);
                if(response.IsOK() && !String.IsNullOrEmpty(response.GetData<string>())) {
                    var summaryString = response.GetData<string>();
                    ((Member) _state.Member).SeaTime = summaryString.StringToIntList().ToArray();
                } else {

                    ((Member) _state.Member).SeaTime = null;
                }
            } catch (Exception ex) {
                // Catches exceptions from saving, from the summary call and from the Member cast,
                // then hides the indicator, shows the message and logs it.
                _userDialogs.HideLoading ();
                await _pageDialogService.DisplayAlertAsync ("Warning", ex.Message, "OK");
                _logger.LogAction (ex);
            }
        }

        /// <summary>
        /// The loading indicator is hidden as soon as the call returns, whatever its outcome. A
        /// null response gets the fallback message. On success the page returns to view mode with
        /// the edited values still in memory, without reloading from the service.
        /// </summary>
        private async Task EditAssignmentSave() {
            var response = await _assignmentService.ModifyAssignment(Assignment);
            _userDialogs.HideLoading ();
            if (response == null || !response.IsOK()) {
                await _pageDialogService.DisplayAlertAsync("Warning", response?.ErrorMessage ?? "Failed Saving Assignment", "OK");
                _logger.LogAction(new Exception(response?.ErrorMessage));
            } else if (response.IsOK()) {
                await _pageDialogService.DisplayAlertAsync("Success", "Assignment Updated", "OK");
                AddViewEditPageTitle = PageTitleStringViewAssignment;
                IsEdit = false;
                CurrentActiveAssignmentView = AssignmentPageAction.ViewAssignment;
            }
        }

        /// <summary>
        /// Same outcome handling as EditAssignmentSave. On success the modal page closes and passes
        /// the Reload page action back so the previous page can refresh.
        /// </summary>
        private async Task AddAssignmentSave() {
            var response = await _assignmentService.AddAssignment(Assignment);
            _userDialogs.HideLoading ();
            if (response == null || !response.IsOK()) {
                await _pageDialogService.DisplayAlertAsync("Warning",response?.ErrorMessage ?? "Failed Saving Assignment", "OK");
                _logger.LogAction(new Exception(response?.ErrorMessage));
            } else if (response.IsOK()) {
                await _pageDialogService.DisplayAlertAsync("Success", "Assignment Saved", "OK");
                var goBackParams = new NavigationParameters
                {
                    { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload }
                };
                await _navigationService.GoBackAsync(goBackParams, useModalNavigation: true, animated: true);
            }
        }

        /// <summary>
        /// The title and mode switch to view before loading, so a failed load still leaves the page
        /// in view mode. A failed response or missing data shows a warning and hides the indicator
        /// without changing the current Assignment.
        /// </summary>
        private async Task ViewAssignment (int assignmentId, int assignmentType) {
            _userDialogs.ShowLoading ("Loading Assignment");
            try {
                AddViewEditPageTitle = PageTitleStringViewAssignment;
                CurrentActiveAssignmentView = AssignmentPageAction.ViewAssignment;

                ServiceResponse<Assignment> response = await _assignmentService.GetAssignmentDetails (assignmentId, assignmentType);
                if (!response.IsOK()) {
                    await _pageDialogService.DisplayAlertAsync ("Warning", response.ErrorMessage, "OK");
                    _logger.LogAction (new Exception(response.ErrorMessage));
                    _userDialogs.HideLoading ();
                    return;
                }
                Assignment = response.GetData<Assignment> ();
                if (Assignment == null) {
                    await _pageDialogService.DisplayAlertAsync ("Warning", "This assignment is not available", "OK");
                    _userDialogs.HideLoading ();
                    return;
                }

                // SelectedAssignmentType is set first so the ship template flag matches the loaded
                // type before the department and vessel type setters decide whether to touch the
                // autocompletes. A lookup id with no match yields null, which the setters ignore,
                // so the earlier selection stays.
                SelectedAssignmentType = AssignmentTypeList?.FirstOrDefault (x => x.LookupId == Assignment.AssignmentType);
                SelectedDepartment = DepartmentList?.FirstOrDefault (x => x.LookupId == Assignment.DepartmentId);
                SelectedVesselType = VesselTypeList?.FirstOrDefault (x => x.LookupId == Assignment.VesselTypeId);
                SelectedCountry = CountryList?.FirstOrDefault(x => x.LookupId == Assignment.CountryId);

                if (AddAssignmentTemplate1IsActive) {
                    // The autocomplete items are filled from the loaded assignment before Init
                    // runs with the department and vessel type ids.
                    RankAutoCompleteViewModel.Item.ExisitingEntryId = Assignment.RankId;
                    RankAutoCompleteViewModel.Item.ExisitingEntry = Assignment.RankName;
                    RankAutoCompleteViewModel.Item.NewEntry = Assignment.RankOthers;
                    RankAutoCompleteViewModel.Init (SearchMode.Rank, Assignment.DepartmentId);

                    VesselAutoCompleteViewModel.Item.ExisitingEntryId = Assignment.VesselId;
                    VesselAutoCompleteViewModel.Item.ExisitingEntry = Assignment.Vessel;
                    VesselAutoCompleteViewModel.Item.NewEntryId = Assignment.VesselExId;
                    VesselAutoCompleteViewModel.Item.NewEntry = Assignment.VesselEx;
                    VesselAutoCompleteViewModel.Init (SearchMode.Vessel, Assignment.VesselTypeId);
                }

                // A null rotational list from the service becomes an empty collection, so later
                // Add, Clear and Count calls work.
                RotationalAssignments = new ObservableCollection<Rotational> (Assignment.RotationalAssignments ?? new List<Rotational> ());
                _userDialogs.HideLoading ();
            } catch (Exception ex) {
                _userDialogs.HideLoading ();
                await _pageDialogService.DisplayAlertAsync ("Warning", ex.Message, "OK");
                _logger.LogAction (ex);
            }
        }
    }
}
