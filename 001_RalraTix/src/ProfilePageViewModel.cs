/*
 * Runs a profile screen that shows a member's data in accordion sections and switches them between
 * viewing and editing. On construction it clones the main view model's member, passes the clone to
 * the main and contact sections, and registers all six sections so that edit mode reaches each of
 * them. Save sends the basic and contact data to the member service, then deletes or updates each
 * of two education entries and the next of kin by comparing them with cached copies in the client
 * state. It ends by refreshing completeness and the education list from the server, then leaves
 * edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Navigation;
using Prism.Services;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Common.Validation;
using Prism.Commands;
using RalraTix.Helpers;
using RalraTix.Infrastructure;
using RalraTix.ProfilePageAccordions;
using RalraTix.Interfaces;
using RalraTix.ViewModels.ProfilePageAccordions;

namespace RalraTix
{
    public class ProfilePageViewModel : ViewModelBase
    {
        #region Fields

        private readonly INavigationService _navigationService;
        private readonly IMemberService _memberService;
        private readonly IMainViewModel _mainViewModel;
        /// <summary>
        /// Shared client cache holding the Member, Educations and NextOfKins lists. Save compares
        /// the edited values against these entries, then swaps in the new ones.
        /// </summary>
        private readonly IRalraTixClientState _state;
        private readonly IPageDialogService _pageDialogService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;

        /// <summary>
        /// The sections that NotifyEditStatus sets, in the order filled by SetViewModel. It stays
        /// null until SetViewModel reaches that assignment.
        /// </summary>
        private List<IEditable> _editableAccordions;

        #endregion

        #region Public Properties

        private MainAccordionViewModel _mainAccordionViewModel;
        /// <summary>
        /// Main, contact, education, next of kin and Member carry RecursiveValidation, but the
        /// assignments and documents sections do not.
        /// </summary>
        [RecursiveValidation]
        public MainAccordionViewModel MainAccordionViewModel
        {
            get { return _mainAccordionViewModel; }
            set
            {
                if (Equals(_mainAccordionViewModel, value)) 
                    return;

                _mainAccordionViewModel = value; 
                RaisePropertyChanged(nameof(MainAccordionViewModel));
            }
        }

        private ContactInformationViewModel _contactInformationViewModel;

        [RecursiveValidation]
        public ContactInformationViewModel ContactInformationViewModel
        {
            get { return _contactInformationViewModel; }
            set
            {
                if (Equals(_contactInformationViewModel, value)) 
                    return;

                _contactInformationViewModel = value; 
                RaisePropertyChanged(nameof(ContactInformationViewModel));
            }
        }

        private AssignmentsViewModel _assignmentsViewModel;

        public AssignmentsViewModel AssignmentsViewModel
        {
            get { return _assignmentsViewModel; }
            set
            {
                if (Equals(_assignmentsViewModel, value)) 
                    return;

                _assignmentsViewModel = value; 
                RaisePropertyChanged(nameof(AssignmentsViewModel));
            }
        }

        private DocumentsViewModel _documentsViewModel;

        public DocumentsViewModel DocumentsViewModel
        {
            get { return _documentsViewModel; }
            set
            {
                if (Equals(_documentsViewModel, value)) 
                    return;

                _documentsViewModel = value; 
                RaisePropertyChanged(nameof(DocumentsViewModel));
            }
        }

        private EducationViewModel _educationViewModel;

        [RecursiveValidation]
        public EducationViewModel EducationViewModel
        {
            get { return _educationViewModel; }
            set
            {
                if (Equals(_educationViewModel, value)) 
                    return;

                _educationViewModel = value; 
                RaisePropertyChanged(nameof(EducationViewModel));
            }
        }

        private NextOfKinViewModel _nextOfKinViewModel;
        [RecursiveValidation]
        public NextOfKinViewModel NextOfKinViewModel
        {
            get { return _nextOfKinViewModel; }
            set 
            {
                if (Equals(_nextOfKinViewModel, value)) 
                    return;

                _nextOfKinViewModel = value;
                RaisePropertyChanged(nameof(NextOfKinViewModel));
            }
        }

        private Member _member;
        [RecursiveValidation]
        public Member Member
        {
            get { return _member; }
            set 
            {
                if (Equals(_member, value)) 
                    return;

                _member = value;
                RaisePropertyChanged(nameof(Member));
            }
        }

        private bool _isEdit;

        /// <summary>
        /// Title is derived from this flag, so the setter raises a change for Title as well as for
        /// IsEdit.
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                if (_isEdit == value)
                    return;

                _isEdit = value;
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(IsEdit));
            }
        }

        public string Title
        {
            // For example, IsEdit true gives "Edit Profile" and false gives "View Profile".
            get => IsEdit ? "Edit Profile" : "View Profile";
        }

        #endregion

        #region Constructor

        public ProfilePageViewModel(INavigationService navigationService,
            IMemberService memberService,
            IMainViewModel mainViewModel,
            IRalraTixClientState state,
            IPageDialogService pageDialogService,
            IUserDialogs userDialogs,
            ILogger logger)
        {
            _navigationService = navigationService;
            _memberService = memberService;
            _mainViewModel = mainViewModel;
            _state = state;
            _pageDialogService = pageDialogService;
            _userDialogs = userDialogs;
            _logger = logger;

            // Called from the constructor, so every property and the accordion list are set before
            // the page can use this instance.
            SetViewModel();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs synchronously, so the catch starts the warning alert without awaiting it. Any
        /// exception is shown and logged here and is not thrown back to the constructor.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            _userDialogs.ShowLoading("Loading Profile");

            try
            {
                HasNavigationBar = true;
                HasBackButton = true;

                HasEditButton = true;
                HasShareButton = true;

                // The sections edit a JSON clone, and this class never writes to
                // _mainViewModel.Member itself. After a save, the edited copy is cloned again into
                // _state.Member.
                Member = JsonHelper.JsonClone(_mainViewModel.Member);
                // The main and contact sections receive the same cloned instance. Save later reads
                // each section's Member property for the basic and contact calls.
                MainAccordionViewModel = new MainAccordionViewModel(Member);
                ContactInformationViewModel = new ContactInformationViewModel(Member);

                AssignmentsViewModel = new AssignmentsViewModel();
                DocumentsViewModel = new DocumentsViewModel();

                EducationViewModel = new EducationViewModel();
                NextOfKinViewModel = new NextOfKinViewModel();

                // NotifyEditStatus only reaches sections in this list, so a new accordion must be
                // added here to follow edit mode.
                _editableAccordions = new List<IEditable>
                {
                    MainAccordionViewModel,
                    ContactInformationViewModel,
                    AssignmentsViewModel,
                    DocumentsViewModel,
                    EducationViewModel,
                    NextOfKinViewModel
                };

                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }

        }

        #endregion

        #region Commands

        #region Back Button Command

        public override DelegateCommand BackButtonCommand
        {
            get
            {
                // A new command is built on every read of the property. The same applies to the
                // edit, save and cancel commands below.
                return new DelegateCommand(async () =>
                {
                    await _navigationService.GoBackAsync();
                    return;
                });
            }
        }

        #endregion

        #region Edit Button Command

        public override DelegateCommand EditButtonCommand
        {
            get
            {
                return new DelegateCommand(Edit);
            }
        }

        private async void Edit()
        {
            // Setting the flag alone only changes this page's title. NotifyEditStatus passes the
            // flag to every section and hides the navigation bar.
            IsEdit = true;
            NotifyEditStatus();
        }

        #endregion

        #region Save Command

        public XDelegateCommand SaveCommand
        {
            get
            {
                // Validate is passed as the second delegate of the command, next to Save.
                return new XDelegateCommand(Save, () => Validate());
            }
        }

        /// <summary>
        /// The steps run in a fixed order. If the basic or contact update fails, Save stops.
        /// Education failures do not stop the rest of the save. A next-of-kin failure stops Save
        /// before the completeness and education refresh. Edit mode ends only when every step has
        /// run.
        /// </summary>
        private async void Save()
        {
            _userDialogs.ShowLoading("Saving Profile");

            try
            {
                // The modification stamp is set on the section's Member before the first call, so
                // the server receives it with the basic profile.
                MainAccordionViewModel.Member.LastModifiedDate = DateTime.UtcNow;
                MainAccordionViewModel.Member.LastModifiedby = MainAccordionViewModel.Member.FullName;
                var serviceResponseForMemberProfileBasic = await _memberService.ModifyProfileBasic(MainAccordionViewModel.Member);

                if (!serviceResponseForMemberProfileBasic.IsOK())
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning", string.IsNullOrEmpty(serviceResponseForMemberProfileBasic.ErrorMessage)
                        ? "Error Updating Basic Profile"
                        : serviceResponseForMemberProfileBasic.ErrorMessage, "OK");
                    _logger.LogAction(
                        new Exception(string.IsNullOrEmpty(serviceResponseForMemberProfileBasic.ErrorMessage)
                            ? "Error Updating Basic Profile"
                            : serviceResponseForMemberProfileBasic.ErrorMessage));
                    return;
                }

                // This runs only after the basic update succeeded. If it fails, the basic changes
                // are already stored but _state.Member is not updated.
                var serviceResponseForMemberProfileContacts =
                    await _memberService.ModifyProfileContact(ContactInformationViewModel.Member);

                if (!serviceResponseForMemberProfileContacts.IsOK())
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning",
                        string.IsNullOrEmpty(serviceResponseForMemberProfileContacts.ErrorMessage)
                            ? "Error Updating Contact"
                            : serviceResponseForMemberProfileContacts.ErrorMessage, "OK");
                    _logger.LogAction(
                        new Exception(string.IsNullOrEmpty(serviceResponseForMemberProfileContacts.ErrorMessage)
                            ? "Error Updating Contact"
                            : serviceResponseForMemberProfileContacts.ErrorMessage));
                    return;
                }


                // The cache receives a clone, so later edits in the section do not change
                // _state.Member.
                _state.Member = MainAccordionViewModel.Member.JsonClone();

                // Delete is chosen when level and institution are both empty for an entry that
                // already has a server id. Specialization is not checked. For example, level "",
                // institution "", specialization "X" and id 5 is still deleted.
                if (string.IsNullOrEmpty(EducationViewModel.Education.EducationLevel) &&
                      string.IsNullOrEmpty(EducationViewModel.Education.Institution) &&
                      EducationViewModel.Education.EducationId != 0)
                    {
                    // Awaited, so the profile is fetched again only after the delete. A failed
                    // delete shows its alert and does not stop the save; an exception ends in the
                    // catch below.
                    await DeleteEducationFromApi(EducationViewModel.Education, "Error Deleting Education 1");
                    // The slot is reset to a blank entry for this member even if the delete
                    // failed, because DeleteEducationFromApi returns normally in that case.
                    EducationViewModel.Education = new Education { MemberId = _mainViewModel.Member.MemberId };
                }
                else
                {
                    // The cached entry is looked up by id. For example, an edited entry with id 12
                    // is matched to cached id 12, and only a JSON difference leads to an update
                    // and a swap in the cache.
                    var education = _state.Educations.FirstOrDefault(x => x.EducationId == EducationViewModel.Education.EducationId);

                    if (!JsonHelper.JsonCompare(EducationViewModel.Education, education))
                    {
                        // The local state below is updated even if the server rejects the change.
                        await UpdateEducationFromApi(EducationViewModel.Education, "Error Updating Education 1");

                        _state.Educations.Remove(education);
                        _state.Educations.Add(EducationViewModel.Education);
                    }
                }

                // Second slot, handled the same way as the first but with its own error text.
                if (string.IsNullOrEmpty(EducationViewModel.Education2.EducationLevel) &&
                string.IsNullOrEmpty(EducationViewModel.Education2.Institution) &&
                EducationViewModel.Education2.EducationId != 0)
                {
                    await DeleteEducationFromApi(EducationViewModel.Education2, "Error Deleting Education 2");
                    EducationViewModel.Education2 = new Education { MemberId = _mainViewModel.Member.MemberId };
                }
                else
                {
                    var education = _state.Educations.FirstOrDefault(x => x.EducationId == EducationViewModel.Education2.EducationId);

                    if (!JsonHelper.JsonCompare(EducationViewModel.Education2, education))
                    {
                        await UpdateEducationFromApi(EducationViewModel.Education2, "Error Updating Education 2");

                        _state.Educations.Remove(education);
                        _state.Educations.Add(EducationViewModel.Education2);
                    }
                }

                // The next of kin is sent only if it differs from the cached entry with the same
                // id. Otherwise no call is made.
                var nextOfKin = _state.NextOfKins.FirstOrDefault(x => x.NextOfKinId == NextOfKinViewModel.NextOfKin.NextOfKinId);
                if (!JsonHelper.JsonCompare(NextOfKinViewModel.NextOfKin, nextOfKin))
                {
                    // The member id is stamped before sending, so the record is tied to the
                    // current member.
                    NextOfKinViewModel.NextOfKin.MemberId = _mainViewModel.Member.MemberId;

                    var serviceResponseForMemberProfileKin = await _memberService.ModifyProfileNextOfKin(NextOfKinViewModel.NextOfKin);

                    if (!serviceResponseForMemberProfileKin.IsOK())
                    {
                        _userDialogs.HideLoading();
                        await _pageDialogService.DisplayAlertAsync("Warning", string.IsNullOrEmpty(serviceResponseForMemberProfileKin.ErrorMessage)
                            ? "Error Updating Next Of Kin"
                            : serviceResponseForMemberProfileKin.ErrorMessage, "OK");
                        _logger.LogAction(
                            new Exception(string.IsNullOrEmpty(serviceResponseForMemberProfileKin.ErrorMessage)
                                ? "Error Updating Next Of Kin"
                                : serviceResponseForMemberProfileKin.ErrorMessage));
                        return;
                    }

                    // The cached entry is swapped only after a successful update. A failure
                    // returns above, and then the completeness and education refresh is skipped.
                    _state.NextOfKins.Remove(nextOfKin);
                    _state.NextOfKins.Add(NextOfKinViewModel.NextOfKin);
                }

                var serviceResponseForGetProfileCompleteness = await _memberService.GetProfileCompleteness(_mainViewModel.Member.MemberId);

                // A completeness failure is only logged. The save continues with the completeness
                // value left as it was.
                if (serviceResponseForGetProfileCompleteness.IsOK())
                {
                    ((Member) _state.Member).Completeness =
                        serviceResponseForGetProfileCompleteness.GetData<ProfileStatus>(null).Completeness;
                }
                else
                {
                    _logger.LogAction(new Exception(serviceResponseForGetProfileCompleteness.ErrorMessage));
                }

                var serviceResponseForGetMemberProfile = await _memberService.GetProfile(_mainViewModel.Member.MemberId);
                // The response is read without an IsOK check, unlike the earlier calls.
                var profile = serviceResponseForGetMemberProfile.GetData<MemberProfile>(null);
                // The server list replaces the local education cache, including the changes made
                // above, which have reached the server by now.
                _state.Educations = profile.EducationDetails;
                // The section gets a JSON clone sorted newest StartDate first, so edits in the
                // section do not change _state.Educations.
                EducationViewModel.Educations =
                    JsonHelper.JsonClone(
                        _state.Educations.OrderByDescending(x => x.StartDate).ToList());
                EducationViewModel.ResetViewModel();

                _userDialogs.HideLoading();

                // Edit mode is left only after every step above has finished. The early returns
                // keep the page in edit mode.
                IsEdit = false;
                NotifyEditStatus();
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                // Exceptions from any awaited call in Save end up here. Edit mode stays on.
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }

        /// <summary>
        /// Its return only ends this method, not the save. The cached entry is removed only after
        /// the server reports success.
        /// </summary>
        private async Task DeleteEducationFromApi(Education education, string deleteErrorMessage)
        {
            // The delete is identified by the current member's id and the entry's EducationId, so
            // an entry with id 0 is never sent here by Save.
            var serviceResponseForMemberProfileEducationDelete = await _memberService.DeleteEducation(_mainViewModel.Member.MemberId, education.EducationId);

            if (!serviceResponseForMemberProfileEducationDelete.IsOK())
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", string.IsNullOrEmpty(serviceResponseForMemberProfileEducationDelete.ErrorMessage)
                    ? deleteErrorMessage
                    : serviceResponseForMemberProfileEducationDelete.ErrorMessage, "OK");

                _logger.LogAction(
                    new Exception(string.IsNullOrEmpty(serviceResponseForMemberProfileEducationDelete.ErrorMessage)
                        ? deleteErrorMessage
                        : serviceResponseForMemberProfileEducationDelete.ErrorMessage));
                return;
            }

            // If no cached entry has this id, FirstOrDefault yields null and that null is passed
            // to Remove.
            _state.Educations.Remove(_state.Educations.FirstOrDefault(x => x.EducationId == education.EducationId));
        }

        /// <summary>
        /// Returning after a failure only ends this helper. Save then goes on to swap the cache
        /// entry anyway.
        /// </summary>
        private async Task UpdateEducationFromApi(Education education, string updateErrorMessage)
        {
            // The server is called only if at least one of institution, specialization or level is
            // set. For example, an all-empty entry with id 0 is skipped with no call and no alert,
            // but Save still puts it in the cache.
            if (!string.IsNullOrEmpty(education.Institution) ||
                 !string.IsNullOrEmpty(education.Specialization) ||
                  !string.IsNullOrEmpty(education.EducationLevel))
            {
                var serviceResponseForMemberProfileEducation = await _memberService.ModifyProfileEducation(education);

                if (!serviceResponseForMemberProfileEducation.IsOK())
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning", string.IsNullOrEmpty(serviceResponseForMemberProfileEducation.ErrorMessage)
                        ? updateErrorMessage
                        : serviceResponseForMemberProfileEducation.ErrorMessage, "OK");

                    _logger.LogAction(
                        new Exception(string.IsNullOrEmpty(serviceResponseForMemberProfileEducation.ErrorMessage)
                            ? updateErrorMessage
                            : serviceResponseForMemberProfileEducation.ErrorMessage));
                    return;
                }
            }
        }

        #endregion

        #region Cancel Command

        public DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(Cancel);
            }
        }

        /// <summary>
        /// Cancel makes no server call. It turns edit mode off here and in each registered section,
        /// the same way Save does at its end.
        /// </summary>
        private async void Cancel()
        {
            IsEdit = false;
            NotifyEditStatus();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Each registered section gets the page's current flag. The navigation bar is hidden while
        /// editing and shown again when editing ends.
        /// </summary>
        private void NotifyEditStatus()
        {
            foreach (var editableAccordion in _editableAccordions)
                editableAccordion.IsEdit = IsEdit;

            HasNavigationBar = !IsEdit;
        }

        #endregion

        #endregion
    }
}
