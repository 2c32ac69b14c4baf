/*
 * Holds the app-wide lookup lists (countries, genders, document types and others) and exposes
 * authentication and session flags that other view models read. When the IsSessionStarted setter
 * turns its flag on, the pre-login country list is loaded. When the IsAuthenticated setter turns
 * its flag on, the remaining lookups are loaded, and a matching "Completed" event is raised once
 * loading ends. Every lookup is fetched only while its list is still null, so a later trigger
 * fetches only what an earlier attempt failed to load. Service failures are shown in an alert and
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using Prism.Navigation;
using Prism.Services;
using Xamariners.Core.Shared.Common.Logger;
using Xamariners.Core.Shared.Interface;

namespace RalraTix.ViewModels
{
    /// <summary>
    /// Lookup lists live on this instance, while Member, Locations and the flag getters read
    /// straight from the shared client state passed to the constructor.
    /// </summary>
    public class MainViewModel : ViewModelBase, IMainViewModel
    {
        #region Variables

        private readonly ISettingService _settingService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IRalraTixClientState _state;
        private readonly IMemberService _memberService;
        private readonly ILogger _logger;

        #region Authenticatication/Session Variables

        /// <summary>
        /// These fields exist only so the setters can detect a false-to-true change; the matching
        /// getters return the value held in _state instead.
        /// </summary>
        private bool _isAuthenticated;
        private bool _isSessionStarted;
        #endregion

        #region Private Lookup Variables

        /// <summary>
        /// A null list means "not loaded yet". The load methods test for null to decide what to
        /// fetch, so leaving a list null after a failure lets the next trigger retry it.
        /// </summary>
        private List<SettingPair> _countriesUnauthenticated;
        private List<Setting> _maritals;
        private List<Setting> _countries;
        private List<Setting> _genders;
        private List<Setting> _statuses;
        private List<Setting> _assignmentTypes;
        private List<Setting> _vesselTypes;
        private List<Setting> _nationalities;
        private List<Setting> _documentTypes;
        private List<Setting> _documentSubTypes;
        private List<DocumentTemplate> _documentTemplates;
        private List<Setting> _departments;

        #endregion

        #region Private Misc Variables

        private Document _document;

        #endregion

        #endregion

        #region Events

        #region Authentication/Session Events

        /// <summary>
        /// OnAuthenticated and OnSessionStarted are raised by the flag setters and handled by this
        /// class's constructor; the two Completed events are raised after the matching lookup load
        /// finishes, for outside subscribers.
        /// </summary>
        public event EventHandler OnAuthenticated;
        public event EventHandler OnSessionStarted;
        public event EventHandler OnAuthenticatedCompleted;
        public event EventHandler OnSessionStartedCompleted;

        #endregion

        #endregion

        #region Public Properties

        #region Lookup Properties

        public List<SettingPair> CountriesUnauthenticated
        {
            get { return _countriesUnauthenticated; }
            set
            {
                // Equals on two lists compares references, so assigning a new list with the same
                // items still raises a change, while reassigning the same instance does nothing.
                if (Equals(_countriesUnauthenticated, value))
                    return;
                _countriesUnauthenticated = value;
                RaisePropertyChanged(nameof(CountriesUnauthenticated));
            }
        }

        public List<Setting> Maritals
        {
            get { return _maritals; }
            set
            {
                if (Equals(_maritals, value))
                    return;
                _maritals = value;
                RaisePropertyChanged(nameof(Maritals));
            }
        }

        public List<Setting> Countries
        {
            get { return _countries; }
            set
            {
                if (Equals(_countries, value))
                    return;
                _countries = value;
                RaisePropertyChanged(nameof(Countries));
            }
        }

        public List<Setting> Genders
        {
            get { return _genders; }
            set
            {
                if (Equals(_genders, value))
                    return;
                _genders = value;
                RaisePropertyChanged(nameof(Genders));
            }
        }

        public List<Setting> Statuses
        {
            get { return _statuses; }
            set
            {
                if (Equals(_statuses, value))
                    return;
                _statuses = value;
                RaisePropertyChanged(nameof(Statuses));
            }
        }

        public List<Setting> AssignmentTypes
        {
            get { return _assignmentTypes; }
            set
            {
                if (Equals(_assignmentTypes, value))
                    return;
                _assignmentTypes = value;
                RaisePropertyChanged(nameof(AssignmentTypes));
            }
        }

        public List<Setting> VesselTypes
        {
            get { return _vesselTypes; }
            set
            {
                if (Equals(_vesselTypes, value))
                    return;
                _vesselTypes = value;
                RaisePropertyChanged(nameof(VesselTypes));
            }
        }

        public List<Setting> Nationalities
        {
            get { return _nationalities; }
            set
            {
                if (Equals(_nationalities, value))
                    return;
                _nationalities = value;
                RaisePropertyChanged(nameof(Nationalities));
            }
        }

        public List<Setting> DocumentTypes
        {
            get { return _documentTypes; }
            set
            {
                if (Equals(_documentTypes, value))
                    return;
                _documentTypes = value;
                RaisePropertyChanged(nameof(DocumentTypes));
            }
        }

        public List<Setting> DocumentSubTypes
        {
            get { return _documentSubTypes; }
            set
            {
                if (Equals(_documentSubTypes, value))
                    return;
                _documentSubTypes = value;
                RaisePropertyChanged(nameof(DocumentSubTypes));
            }
        }

        public List<DocumentTemplate> DocumentTemplates
        {
            get { return _documentTemplates; }
            set
            {
                if (Equals(_documentTemplates, value))
                    return;
                _documentTemplates = value;
                RaisePropertyChanged(nameof(DocumentTemplates));
            }
        }

        public List<Setting> Departments
        {
            get { return _departments; }
            set
            {
                if (Equals(_departments, value))
                    return;
                _departments = value;
                RaisePropertyChanged(nameof(Departments));
            }
        }

        /// <summary>
        /// Read-through to the shared state; this class raises no change notification for it.
        /// </summary>
        public List<Setting> Locations => _state.Locations;

        #endregion

        #region Misc Properties

        public Document CurrentDocument
        {
            get { return _document; }
            set
            {
                if (Equals(_document, value))
                    return;
                _document = value;
                RaisePropertyChanged(nameof(CurrentDocument));
            }
        }

        /// <summary>
        /// The "as" cast yields null when the state holds no member or one of another type.
        /// </summary>
        public Member Member => _state.Member as Member;

        #endregion

        #region Authentication / Session Properties

        public bool IsAuthenticated
        {
            get { return _state.IsAuthenticated; }
            set
            {
                // The event fires only when the tracked field goes from false to true: setting
                // true twice raises it once, and setting false raises the property change but no
                // event.
                if (_isAuthenticated != value)
                {
                    _isAuthenticated = value;
                    RaisePropertyChanged(nameof(IsAuthenticated));
                    // check Authentication flag for any subscribers
                    if (_isAuthenticated)
                        OnAuthenticated?.Invoke(this, new EventArgs());
                }
            }
        }

        public bool IsSessionStarted
        {
            get { return _state.IsSessionStarted; }
            set
            {
                if (_isSessionStarted != value)
                {
                    _isSessionStarted = value;
                    RaisePropertyChanged(nameof(IsSessionStarted));
                    // check Session flag for any subscribers
                    if (_isSessionStarted)
                        OnSessionStarted?.Invoke(this, new EventArgs());
                }
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribing to its own events here ties the lookup loads to the flag setters, so the
        /// loads run no matter which caller flips a flag.
        /// </summary>
        public MainViewModel(ISettingService settingService,
            IPageDialogService pageDialogService,
            IRalraTixClientState state,
            IMemberService memberService,
            ILogger logger)
        {
            _state = state;
            _settingService = settingService;
            _pageDialogService = pageDialogService;
            _memberService = memberService;
            _logger = logger;

            // subscribe to any events we care about
            OnAuthenticated += async (sender, args) =>
            {
                // ContinueWith runs whether the load finished normally or faulted, so
                // OnAuthenticatedCompleted is raised in both cases; the load also catches its own
                // exceptions, so subscribers get the event even when some lookups stayed null.
                await LoadPostAuthLookups()
                    .ContinueWith(task => { OnAuthenticatedCompleted?.Invoke(this, new EventArgs()); });
            };
            OnSessionStarted += async (sender, args) =>
            {
                await LoadPreAuthLookups()
                    .ContinueWith(task => { OnSessionStartedCompleted?.Invoke(this, new EventArgs()); });
            };
        }

        #endregion

        /// <summary>
        /// Left empty because lookups are loaded from the event handlers, not at construction.
        /// </summary>
        protected sealed override void SetViewModel()
        {
        }

        #region Load Lookup Methods

        /// <summary>
        /// Fetches each post-login lookup one after another, skipping any list that is already set,
        /// and reports the first exception through an alert.
        /// </summary>
        private async Task LoadPostAuthLookups()
        {
            try
            {
                // load our lookups if they are null
                if (Countries == null)
                    Countries = await GetSettingData(LookupCategory.COUNTRIES);
                if (Maritals == null)
                    Maritals = await GetSettingData(LookupCategory.MARITALSTATUS);
                if (Genders == null)
                    Genders = await GetSettingData(LookupCategory.GENDER);
                if (Statuses == null)
                    Statuses = await GetSettingData(LookupCategory.STATUS);
                // Built locally from the AssignmentType enum with no service call, so this list is
                // always present after the first run.
                if (AssignmentTypes == null)
                    AssignmentTypes = new List<Setting>
                    {
                        new Setting
                        {
                            Value = "At Sea",
                            LookupId = (int)AssignmentType.Ship
                        },
                        new Setting
                        {
                            Value = "Assigned to Desk",
                            LookupId = (int)AssignmentType.Corporate
                        }
                    };
                if (Nationalities == null)
                    Nationalities = await GetSettingData(LookupCategory.NATIONALITY);
                if (DocumentTypes == null || DocumentSubTypes == null)
                {
                    var documentTypes = await GetSettingData(LookupCategory.DOCUMENTTYPES);
                    // ParentId 0 marks a top-level type. Any other ParentId marks a subtype of
                    // that type. A failed call leaves both null for a later retry.
                    DocumentTypes = documentTypes?.Where(x => x.ParentId == 0).ToList();
                    DocumentSubTypes = documentTypes?.Where(c => c.ParentId != 0).ToList();
                }
                if (DocumentTemplates == null)
                {
                    // Templates come from a query by setting mode rather than by lookup category,
                    // and the response's data is taken as returned.
                    var templateResponse = await _settingService.GetByMode<DocumentTemplate>(SettingMode.DocumentTemplate);
                    DocumentTemplates = templateResponse.GetData(null);
                }
                if (Departments == null)
                    Departments = await GetSettingData(LookupCategory.DEPARTMENTS, 0);
                if (VesselTypes == null)
                    VesselTypes = await GetSettingData(LookupCategory.VESSELTYPES);
            }
            catch (Exception e)
            {
                // Any exception from a service call lands here: its message is shown with a single
                // OK button and the exception is logged, and nothing is rethrown.
                await _pageDialogService.DisplayAlertAsync("Warning", e.Message, "OK");
                _logger.LogAction(e);
            }
        }

        /// <summary>
        /// Loads the country pairs needed before login from the sign-up defaults call, only while
        /// that list is still null.
        /// </summary>
        private async Task LoadPreAuthLookups()
        {
            try
            {
                if (CountriesUnauthenticated == null)
                {
                    var response = await _settingService.MemberSignUpDefaults();
                    // On a failed response the list is left null and the method returns, so the
                    // next session start asks again.
                    if (!response.IsOK())
                    {
                        await _pageDialogService.DisplayAlertAsync("Error",
                            !string.IsNullOrEmpty(response.ErrorMessage)
                                ? response.ErrorMessage
                                : "Error Getting Member Signup Defaults",
                            "OK");
                        _logger.LogAction(
                            new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                                ? response.ErrorMessage
                                : "Error Getting Member Signup Defaults:"));
                        return;
                    }
                    CountriesUnauthenticated = response.GetData(null);
                }
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("Warning", e.Message, "OK");
                _logger.LogAction(e);
            }
        }

        /// <summary>
        /// Wraps a settings query by category. It returns the data on success, and returns null
        /// after alerting and logging on a failed response. Exceptions from the service are not
        /// caught here; they reach the caller's catch.
        /// </summary>
        private async Task<List<Setting>> GetSettingData(LookupCategory category, int? parentId = null)
        {
            var response = await _settingService.GetSettings(category, parentId);
            if (!response.IsOK())
            {
                // Without a server message the text includes the category name, for example "Error
                // Getting Settings:GENDER" for the gender lookup.
                await _pageDialogService.DisplayAlertAsync("Error",
                    !string.IsNullOrEmpty(response.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Getting Settings:" + category,
                    "OK");
                _logger.LogAction(
                    new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Getting Settings:" + category));
                // Returning null rather than an empty list keeps the caller's property null, which
                // the null checks above treat as "fetch again next time".
                return null;
            }
            return response.GetData(null);
        }

        #endregion
    }
}
