/*
 * Shows, adds or edits one member document and its uploaded attachment on a page that is opened
 * with navigation parameters. The DocumentPageAction parameter picks the start. ViewDocument loads
 * the document from the document service and maps its lookup ids back onto the selected type,
 * subtype and place of issue. AddDocument starts from an empty Document. Commands then move
 * between view and edit mode, upload a picked or camera photo in chunks through a begin, upload
 * and complete sequence, clear the attachment, delete the document and save. Document,
 * CurrentActiveDocumentView and AddDocumentTemplate1IsActive are the shared state that the
 * commands, the validation and the Selected* setters read and write. Those setters write into
 * Document, so Document must be set before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Common.Validation;
using RalraTix.Controls;
using RalraTix.Helpers;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Logger;

namespace RalraTix.ViewModels
{

    public class DocumentDetailsPageViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMainViewModel _mainViewModel;
        private readonly ILogger _logger;
        private readonly IDocumentService _documentService;
        private readonly IUserDialogs _userDialogs;
        /// <summary>
        /// The keys are the enum member names turned into strings by ToString(), for example
        /// "DocumentId", so every page that sends or reads these parameters must use the same enum.
        /// </summary>
        public enum NavigationParameterName
        {
            DocumentPageAction,
            DocumentId,
            ServiceProvider,
            Document
        }
        /// <summary>
        /// Serves both as the action requested by navigation and as the page's current mode.
        /// OnNavigatingTo handles only ViewDocument and AddDocument, and EditDocument is entered
        /// through EditDocumentCommand.
        /// </summary>
        public enum DocumentPageAction
        {
            ViewDocument,
            EditDocument,
            AddDocument,
            ServiceProviderSelected
        }

        private Document _document;
        [RecursiveValidation]
        public Document Document
        {
            get { return _document; }
            // Besides Document itself, the setter raises change notifications for three command
            // properties. Because every command getter builds a new command, bindings that re-read
            // them get commands that act on the new document.
            set
            {
                if (Equals(_document, value))
                {
                    return;
                }
                _document = value;
                RaisePropertyChanged(() => OpenAttachmentCommand);
                RaisePropertyChanged(() => EnabledOrDisableIsPrivateCommand);
                RaisePropertyChanged(() => SaveCommand);
                RaisePropertyChanged(() => Document);
            }
        }
        private bool _isAttachmentAvailable;
        public bool IsAttachmentAvailable
        {
            get { return _isAttachmentAvailable; }
            set
            {
                if (_isAttachmentAvailable == value)
                {
                    return;
                }
                _isAttachmentAvailable = value;
                RaisePropertyChanged(() => IsAttachmentAvailable);
            }
        }

        /// <summary>
        /// These titles are assigned to AddViewEditPageTitle whenever the mode changes, in
        /// navigation, EditDocumentCommand, CancelCommand, ViewDocument and EditDocumentSave.
        /// </summary>
        public const string PageTitleStringViewDocument = "View Document";
        public const string PageTitleStringAddDocument = "Add Document";
        public const string PageTitleStringEditDocument = "Edit Document";
        private string _addViewEditPageTitle ;
        public string AddViewEditPageTitle
        {
            get { return _addViewEditPageTitle; }
            set
            {
                if (string.Equals(_addViewEditPageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _addViewEditPageTitle = value;
                RaisePropertyChanged(()=>AddViewEditPageTitle);
            }
        }

        /// <summary>
        /// Until navigation sets it, this holds the enum default ViewDocument. In that mode the
        /// switches in Save, CancelCommand and ClearAttachmentCommand match no case and do nothing.
        /// </summary>
        private DocumentPageAction _currentActiveDocumentView;
        public DocumentPageAction CurrentActiveDocumentView
        {
            get { return _currentActiveDocumentView; }
            set
            {
                if (_currentActiveDocumentView == value)
                {
                    return;
                }
                _currentActiveDocumentView = value;
                RaisePropertyChanged(() => CurrentActiveDocumentView);
            }
        }

        private bool _isEdit;
        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                if (_isEdit == value)
                {
                    return;
                }
                _isEdit = value;
                RaisePropertyChanged(() => IsEdit);
            }
        }

        /// <summary>
        /// Starts as true in SetViewModel and is recomputed by DocumentTypeChanged from the
        /// template of the chosen type. While it is true, ValidateOnSave checks the larger field
        /// set. The SaveCommand notification makes bindings fetch a new save command after the
        /// template changes.
        /// </summary>
        private bool _addDocumentTemplate1IsActive;
        public bool AddDocumentTemplate1IsActive
        {
            get { return _addDocumentTemplate1IsActive; }
            set
            {
                if (_addDocumentTemplate1IsActive == value)
                {
                    return;
                }
                _addDocumentTemplate1IsActive = value;
                RaisePropertyChanged(() => SaveCommand);
                RaisePropertyChanged(() => AddDocumentTemplate1IsActive);
            }
        }

        private List<Setting> _documentTypeList;
        public List<Setting> DocumentTypeList
        {
            get { return _documentTypeList; }
            set
            {
                if (Equals(_documentTypeList, value))
                {
                    return;
                }
                _documentTypeList = value;
                RaisePropertyChanged(() => DocumentTypeList);
            }
        }

        /// <summary>
        /// Filled by SetDocumentSubType with only the subtypes whose ParentId equals the selected
        /// type's LookupId.
        /// </summary>
        private List<Setting> _documentSubTypeList;
        public List<Setting> DocumentSubTypeList
        {
            get { return _documentSubTypeList; }
            set
            {
                if (Equals(_documentSubTypeList, value))
                {
                    return;
                }
                _documentSubTypeList = value;
                RaisePropertyChanged(() => DocumentSubTypeList);
            }
        }

        private List<Setting> _placeOfIssueList;
        public List<Setting> PlaceOfIssueList
        {
            get { return _placeOfIssueList; }
            set
            {
                if (Equals(_placeOfIssueList, value))
                {
                    return;
                }
                _placeOfIssueList = value;
                RaisePropertyChanged(() => PlaceOfIssueList);
            }
        }

        /// <summary>
        /// Item carries the issuer both ways. ViewDocument copies Document's IssuedBy fields into
        /// Item, and ValidateOnSave copies them back into Document before validating.
        /// </summary>
        private AutoCompleteViewModel _issuedByAutoCompleteViewModel;
        public AutoCompleteViewModel IssuedByAutoCompleteViewModel
        {
            get { return _issuedByAutoCompleteViewModel; }
            set
            {
                if (Equals(_issuedByAutoCompleteViewModel, value))
                {
                    return;
                }
                _issuedByAutoCompleteViewModel = value;
                RaisePropertyChanged(() => SaveCommand);
                RaisePropertyChanged(() => EditDocumentCommand);
                RaisePropertyChanged(() => IssuedByAutoCompleteViewModel);
            }
        }

        private bool _isReminderEnabled;

        public bool IsReminderEnabled
        {
            get { return _isReminderEnabled; }
            set
            {
                if (value != _isReminderEnabled)
                {
                    // Turning reminders off clears both alert dates on Document, so they are not
                    // saved. Document must therefore be non-null before this flag changes.
                    if (!value)
                    {
                        Document.HighAlertDate = null;
                        Document.FirstAlertDate = null;
                    }
                    SetProperty(ref _isReminderEnabled, value);
                }
                // These notifications are raised even when the value is unchanged, because they
                // sit outside the change check.
                RaisePropertyChanged(() => EnabledOrDisableReminderCommand);
                RaisePropertyChanged(() => SaveCommand);

            }
        }

        private Setting _selectedDocumentType;
        public Setting SelectedDocumentType
        {
            get { return _selectedDocumentType; }
            set
            {
                if (Equals(_selectedDocumentType, value))
                {
                    return;
                }
                // A null value is ignored. When ViewDocument finds no matching lookup, the
                // previous selection and the Document type fields therefore stay as they were.
                if (value == null || value == _selectedDocumentType) return;
                Document.DocumentType = value.Value;
                Document.DoctypeId = value.LookupId;
                // The selection must be stored before DocumentTypeChanged runs, because that
                // method and SetDocumentSubType read SelectedDocumentType.LookupId.
                SetProperty(ref _selectedDocumentType, value);
                DocumentTypeChanged();
            }
        }

        private Setting _selectedDocumentSubType;
        public Setting SelectedDocumentSubType
        {
            get { return _selectedDocumentSubType; }
            set
            {
                if (Equals(_selectedDocumentSubType, value))
                {
                    return;
                }
                // As with the type, a null value is ignored. A chosen subtype also overwrites
                // Document.DocSubtypeId, which DocumentTypeChanged passes as the preferred subtype
                // next time.
                if (value == null || value == _selectedDocumentSubType) return;
                Document.SubDocumentType = value.Value;
                Document.DocSubtypeId = value.LookupId;
                SetProperty(ref _selectedDocumentSubType, value);
            }
        }

        private Setting _selectedPlaceOfIssue;
        /// <summary>
        /// This attribute is checked only when ValidateOnSave adds "SelectedPlaceOfIssue" with this
        /// view model as the owner, which happens when template 1 is active.
        /// </summary>
        [Required(ErrorMessage = "The Place Of Issue field is required")]
        public Setting SelectedPlaceOfIssue
        {
            get { return _selectedPlaceOfIssue; }
            set
            {
                if (Equals(_selectedPlaceOfIssue, value))
                {
                    return;
                }
                if (value == null || value == _selectedPlaceOfIssue) return;
                Document.IssuedCountry = value.Value;
                Document.IssuedCountryId = value.LookupId;
                SetProperty(ref _selectedPlaceOfIssue, value);
            }
        }



        public DocumentDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMainViewModel mainViewModel, IDocumentService documentService, ILogger logger, IUserDialogs userDialogs)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _mainViewModel = mainViewModel;
            _documentService = documentService;
            _logger = logger;
            _userDialogs = userDialogs;
            // Runs last because SetViewModel reads _mainViewModel, which must already be assigned.
            SetViewModel();
        }
        /// <summary>
        /// The type and country lists are taken once from _mainViewModel when the view model is
        /// constructed. Template 1 starts as active, so a new document is validated against the
        /// full template-1 field set until a chosen type says otherwise.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            IssuedByAutoCompleteViewModel = new AutoCompleteViewModel();
            AddDocumentTemplate1IsActive = true;
            DocumentTypeList = _mainViewModel.DocumentTypes;
            PlaceOfIssueList = _mainViewModel.Countries;
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Without an action parameter the page keeps its constructed state and loads nothing.
            if (!parameters.ContainsKey(NavigationParameterName.DocumentPageAction.ToString())) return;
            var documentPageAction = (DocumentPageAction)parameters[NavigationParameterName.DocumentPageAction.ToString()];
            switch (documentPageAction)
            {
                case DocumentPageAction.ViewDocument:
                    // ViewDocument requires a DocumentId parameter that holds a boxed int, because
                    // the value is cast directly.
                    var documentId = (int) parameters[NavigationParameterName.DocumentId.ToString()];
                    await ViewDocument(documentId);
                    break;
                case DocumentPageAction.AddDocument:
                    // Add mode starts from a blank Document with no type, subtype or place of
                    // issue selected. IsEdit is true so the form is editable, and the issuer
                    // autocomplete is started in service-provider search mode.
                    Document = new Document();
                    AddViewEditPageTitle = PageTitleStringAddDocument;
                    CurrentActiveDocumentView = DocumentPageAction.AddDocument;
                    IsEdit = true;
                    IssuedByAutoCompleteViewModel.Init(SearchMode.ServiceProvider);
                    break;
            }
        }
        /// <summary>
        /// The photo-library permission is requested only when it is not already granted. Picking
        /// goes ahead only if the permission ends as Granted and the device supports photo picking;
        /// every other outcome shows an alert and stops.
        /// </summary>
        public DelegateCommand FileAttachmentPickerCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await CrossMedia.Current.Initialize();
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    if (status != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                        // RequestPermissionsAsync returns a dictionary keyed by permission, so the
                        // result for Photos replaces the checked status.
                        status = results[Permission.Photos];
                    }

                    if (status == PermissionStatus.Granted)
                    {
                        if (!CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await _pageDialogService.DisplayAlertAsync("Cannot pick photos", "Photo picking is not supported on this device!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("Permissions Denied", "Unable to access photo gallery.", "OK");
                        return;
                    }

                    var thisFile = await CrossMedia.Current.PickPhotoAsync();
                    // A cancelled pick returns null and leads to no upload.
                    if (thisFile != null)
                        UploadAttachmentAsync(thisFile, "Image");
                });
            }
        }

        public DelegateCommand CameraPictureAttachmentPickerCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await CrossMedia.Current.Initialize();
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    // Both camera and storage must be granted. If either is missing, both are
                    // requested in a single call and both statuses are replaced by the result.
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Storage);
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await _pageDialogService.DisplayAlertAsync("No Camera", "Couldn't find a Camera to access!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("Permissions Denied", "Unable to take photos.", "OK");
                        return;
                    }
                    // Each photo gets a unique name made of a GUID with its hyphens replaced by
                    // underscores, in the form xxxxxxxx_xxxx_xxxx_xxxx_xxxxxxxxxxxx.jpg.
                    var thisFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "RalraTixPhotos", Name = $"{Guid.NewGuid().ToString().Replace('-', '_')}.jpg" });
                    if (thisFile != null)
                        UploadAttachmentAsync(thisFile, "Image");
                });
            }
        }

        public DelegateCommand OpenAttachmentCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The whole current Document is passed under the key "Document", so the
                    // attachment page works on the same object.
                    NavigationParameters attachmentParams = new NavigationParameters
                    {
                        { NavigationParameterName.Document.ToString(), Document }
                    };
                    // The third argument asks Prism for modal navigation.
                    _navigationService.NavigateAsync("ViewAttachmentPage", attachmentParams, true);
                });
            }
        }

        /// <summary>
        /// Behaviour depends on the mode. In edit mode the attachment is deleted on the server
        /// after a YES confirmation, and the local file fields, including ReferenceNumber, are
        /// reset only when the service reports success. In add mode only the local file fields are
        /// reset and no service call is made.
        /// </summary>
        public DelegateCommand ClearAttachmentCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    switch (CurrentActiveDocumentView)
                    {
                        case DocumentPageAction.EditDocument:
                            var nres = await _pageDialogService.DisplayAlertAsync("Are you sure you want to delete this attachment?", "(By clicking on yes, this attachment will be permanently deleted from my-cyrilor)", "YES", "NO");
                            // Answering NO returns before any service call, leaving the attachment
                            // untouched.
                            if (!nres)
                                return;
                            try
                            {
                                var response = await _documentService.DeleteAttachment(Document.DocId);
                                if (!response.IsOK())
                                {
                                    await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Deleting Attachment", "OK");
                                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                                        ? response.ErrorMessage
                                        : "Error Deleting Attachment"));
                                }
                                else
                                {
                                    Document.FileName = null;
                                    Document.FileContent = null;
                                    Document.FileExtension = null;
                                    Document.ReferenceNumber = null;
                                    Document.FileSize = 0;
                                    IsAttachmentAvailable = false;
                                }
                                _userDialogs.HideLoading();
                            }
                            catch (Exception ex)
                            {
                                _userDialogs.HideLoading();
                                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                                _logger.LogAction(ex);
                            }
                            break;
                        case DocumentPageAction.AddDocument:
                            Document.FileName = null;
                            Document.FileContent = null;
                            Document.FileExtension = null;
                            Document.FileSize = 0;
                            IsAttachmentAvailable = false;
                            break;
                    }
                });
            }
        }
        public DelegateCommand EnabledOrDisableReminderCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Goes through the IsReminderEnabled setter, so switching the reminder off
                    // also clears both alert dates.
                    IsReminderEnabled = !IsReminderEnabled;
                });
            }
        }
        public DelegateCommand EnabledOrDisableIsPrivateCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Flips the flag on the Document object itself. No notification for this view
                    // model is raised here.
                    Document.IsPrivate = !Document.IsPrivate;
                });
            }
        }


        /// <summary>
        /// Cancelling an edit reloads the document from the service by DocId, which replaces
        /// Document and discards unsaved local changes. Cancelling an add closes the modal page
        /// without saving.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    switch (CurrentActiveDocumentView)
                    {
                        case DocumentPageAction.EditDocument:
                            AddViewEditPageTitle = PageTitleStringViewDocument;
                            IsEdit = false;
                            CurrentActiveDocumentView = DocumentPageAction.ViewDocument;
                            await ViewDocument(Document.DocId);
                            break;
                        case DocumentPageAction.AddDocument:
                            await _navigationService.GoBackAsync(useModalNavigation: true, animated: true);
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// A new XDelegateCommand is created on each read, pairing Save with ValidateOnSave. The
        /// SaveCommand notifications raised in several setters make bindings take a fresh instance.
        /// </summary>
        public XDelegateCommand SaveCommand
        {
            get
            {
                return new XDelegateCommand(Save, ValidateOnSave);
            }
        }


        public DelegateCommand EditDocumentCommand
        {
            get
            {
                // Edit mode reuses the Document already loaded in view mode and starts the issuer
                // autocomplete again for service-provider search.
                return new DelegateCommand(() =>
                {
                    AddViewEditPageTitle = PageTitleStringEditDocument;
                    IsEdit = true;
                    CurrentActiveDocumentView = DocumentPageAction.EditDocument;
                    IssuedByAutoCompleteViewModel.Init(SearchMode.ServiceProvider);
                });
            }
        }


        public DelegateCommand GoBackCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Returning passes PageAction set to Reload to the page being returned to.
                    NavigationParameters goBackParameters = new NavigationParameters
                    {
                        { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload }
                    };
                    _navigationService.GoBackAsync(goBackParameters, useModalNavigation: true, animated: true);
                });
            }
        }

        public DelegateCommand DeleteDocumentCommand
        {
            get
            {
                return new DelegateCommand(DeleteDocument);
            }
        }

        public DelegateCommand ValidateExpiryDateCommand
        {
            get
            {
                // This check only warns. It does not change Document or stop saving. For example,
                // an issue date of 10 March with an expiry of 10 March shows the warning.
                return new DelegateCommand(async () =>
                {
                    if (Document.ExpiryDate <= Document.IssueDate)
                        await _pageDialogService.DisplayAlertAsync("Warning", "End Date must be greater than Start date", "OK");
                });
            }
        }

        /// <summary>
        /// Title and mode are set before the fetch, so a failed load leaves the page in view mode.
        /// Every exit path hides the loading indicator: a failed response, no data and an
        /// exception.
        /// </summary>
        private async Task ViewDocument(int docId)
        {
            _userDialogs.ShowLoading("Loading Document");
            try
            {
                AddViewEditPageTitle = PageTitleStringViewDocument;
                CurrentActiveDocumentView = DocumentPageAction.ViewDocument;
                // The document is fetched for the current member, so docId is read together with
                // _mainViewModel.Member.MemberId.
                var response = await _documentService.GetDocumentDetails(_mainViewModel.Member.MemberId, docId);
                if (!response.IsOK())
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Document Details", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Getting Document Details"));
                    return;
                }
                Document = response.GetData<Document>();
                // A successful response can still carry no data, which is reported as an
                // unavailable document.
                if (Document == null)
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning", "This document is not available", "OK");
                    return;
                }
                if (!string.IsNullOrEmpty(Document.FileName))
                {
                    IsAttachmentAvailable = true;
                }
                // Reminders count as enabled when either alert date is set.
                IsReminderEnabled = Document.HighAlertDate != null || Document.FirstAlertDate != null;
                // Setting the type runs DocumentTypeChanged, which recomputes the template and the
                // subtype list. The next call is still needed, because the setter returns early
                // when the found type is the same instance already selected, and then no subtype
                // refresh happens.
                SelectedDocumentType = DocumentTypeList?.FirstOrDefault(x => x.LookupId == Document.DoctypeId);
                SetDocumentSubType(Document.DocSubtypeId);
                SelectedPlaceOfIssue = PlaceOfIssueList?.FirstOrDefault(x => x.LookupId == Document.IssuedCountryId);
                // The issuer values are copied into the autocomplete item before Init, so the
                // autocomplete starts with the stored issuer.
                IssuedByAutoCompleteViewModel.Item.ExisitingEntryId = Document.IssuedById;
                IssuedByAutoCompleteViewModel.Item.ExisitingEntry = Document.IssuedBy;
                IssuedByAutoCompleteViewModel.Item.NewEntryId = Document.IssuedByExId;
                IssuedByAutoCompleteViewModel.Item.NewEntry = Document.IssuedByEx;
                IssuedByAutoCompleteViewModel.Init(SearchMode.ServiceProvider);
                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }


        /// <summary>
        /// Apart from validating, this writes the member id and the four issuer fields into
        /// Document, so Document already carries them when Save runs. propertiesToValidate maps
        /// each property name to the object that owns it. propertiesToDisplay gives a display label
        /// for a name. Each customConditions tuple holds a property name, whether the condition
        /// passes and its message. With template 1 inactive and reminders off, only DocumentType,
        /// SubDocumentType and DocTitle are checked.
        /// </summary>
        private bool ValidateOnSave()
        {
            Document.MemberId = _mainViewModel.Member.MemberId;
            Document.IssuedBy = IssuedByAutoCompleteViewModel.Item.ExisitingEntry;
            Document.IssuedById = IssuedByAutoCompleteViewModel.Item.ExisitingEntryId;
            Document.IssuedByEx = IssuedByAutoCompleteViewModel.Item.NewEntry;
            Document.IssuedByExId = IssuedByAutoCompleteViewModel.Item.NewEntryId;
            var propertiesToDisplay = new Dictionary<string, string>();
            var customConditions = new List<Tuple<string, bool, string>>();
            var propertiesToValidate = new Dictionary<string, object>
            {
                {"DocumentType", Document},
                {"SubDocumentType", Document},
                {"DocTitle", Document},
            };

            if (AddDocumentTemplate1IsActive)
            {
                propertiesToValidate.Add("ReferenceNo", Document);
                propertiesToValidate.Add("IssueDate", Document);
                propertiesToValidate.Add("ExpiryDate", Document);
                // The condition passes when the expiry is on or after the issue date. For example,
                // issue and expiry both on 1 March pass.
                customConditions.Add(new Tuple<string, bool, string>("ExpiryDate", Document.ExpiryDate >= Document.IssueDate, "Expiry Date must be greater than Issue date"));
                propertiesToValidate.Add("SelectedPlaceOfIssue", this);
                propertiesToValidate.Add("SelectedSearchResult", IssuedByAutoCompleteViewModel);
                propertiesToDisplay.Add("SelectedSearchResult", "Issued By");
            }
            if (IsReminderEnabled)
            {
                // FirstAlertDate is checked only while reminders are on. When they are off, the
                // setter has already cleared it.
                propertiesToValidate.Add("FirstAlertDate", Document);
            }
            return Validate(propertiesToValidate, propertiesToDisplay, customConditions);
        }

        /// <summary>
        /// Routes by mode to the modify or add call. In view mode nothing is saved.
        /// </summary>
        private async void Save()
        {
            switch (CurrentActiveDocumentView)
            {
                case DocumentPageAction.EditDocument:
                    await EditDocumentSave();
                    break;
                case DocumentPageAction.AddDocument:
                    await AddDocumentSave();
                    break;
            }
        }


        private async Task EditDocumentSave()
        {
            _userDialogs.ShowLoading("Saving Document");
            try
            {
                // The loading indicator is hidden right after the call, so the result alerts
                // appear without it. A null response is treated as a failure.
                var response = await _documentService.ModifyDocument(Document);
                _userDialogs.HideLoading();
                if (response == null || !response.IsOK())
                {
                    // The alert falls back to the default text only when ErrorMessage is null. The
                    // log also falls back when the message is empty.
                    await _pageDialogService.DisplayAlertAsync("Warning", response?.ErrorMessage ?? "Failed Saving Document", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response?.ErrorMessage)
                       ? response.ErrorMessage
                       : "Failed Saving Document"));
                    return;
                }
                // A successful edit stays on this page and returns to view mode without reloading
                // from the service.
                if (response.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Success", "Document Updated", "OK");
                    AddViewEditPageTitle = PageTitleStringViewDocument;
                    IsEdit = false;
                    CurrentActiveDocumentView = DocumentPageAction.ViewDocument;
                }
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }

        private async Task AddDocumentSave()
        {
            _userDialogs.ShowLoading("Saving Document");
            try
            {
                var response = await _documentService.AddDocument(Document);
                _userDialogs.HideLoading();
                if (response == null || !response.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Warning", response?.ErrorMessage ?? "Failed Saving Document", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response?.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Saving Document"));
                    return;
                }
                if (response.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Success", "Document Saved", "OK");
                    NavigationParameters goBackParameters = new NavigationParameters
                    {
                        { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload }
                    };
                    // A successful add closes the modal page and passes Reload to the page
                    // underneath.
                    await _navigationService.GoBackAsync(goBackParameters, useModalNavigation: true, animated: true);
                }
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }

        private async void DeleteDocument()
        {
            // The loading indicator is shown before the confirmation dialog and is hidden on every
            // exit path, including NO.
            _userDialogs.ShowLoading("Deleting Document");
            try
            {
                bool res = await _pageDialogService.DisplayAlertAsync("Are you sure you want to delete this document?",
                    "(By clicking on yes, the entire document will be permanently deleted)", "YES", "NO");
                if (!res)
                {
                    _userDialogs.HideLoading();
                    return;
                }
                // Deletion is requested with both the current member id and the document's DocId.
                var response = await _documentService.DeleteDocument(_mainViewModel.Member.MemberId, Document.DocId);
                if (!response.IsOK())
                {
                    _userDialogs.HideLoading();
                    await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Deleting Document", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Deleting Document"));
                    return;
                }
                NavigationParameters goBackParameters = new NavigationParameters
                    {
                        { CommonNavigationParameterName.PageAction.ToString(), CommonPageAction.Reload }
                    };
                // Navigation back is awaited first, and the indicator is hidden afterwards.
                await _navigationService.GoBackAsync(goBackParameters, useModalNavigation: true, animated: true);

                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
        }
        /// <summary>
        /// SelectedDocumentType must be non-null whenever DocumentSubTypes is non-null, because the
        /// filter reads its LookupId. With subtypes A (id 5) and B (id 7): an id of 7 picks B, an
        /// id of 9 that is not found falls back to A, and null picks A. A null list yields null,
        /// which the setter ignores.
        /// </summary>
        private void SetDocumentSubType(int? documentSubTypeId = null)
        {
            DocumentSubTypeList = _mainViewModel.DocumentSubTypes?.Where(x => x.ParentId == SelectedDocumentType.LookupId).ToList();
            SelectedDocumentSubType = documentSubTypeId == null
                ? DocumentSubTypeList?.FirstOrDefault()
                : DocumentSubTypeList?.FirstOrDefault(x => x.LookupId == documentSubTypeId) ??
                  DocumentSubTypeList?.FirstOrDefault();
        }
        private void DocumentTypeChanged()
        {
            // When no template matches the selected type, or the template list itself is null,
            // template becomes null and template 1 is treated as inactive.
            var template = _mainViewModel.DocumentTemplates?.FirstOrDefault(x => x.DocTypeId == SelectedDocumentType.LookupId)?.TemplateId;
            // Only template id 1 activates the full field set. Any other id, or no template at
            // all, turns it off.
            AddDocumentTemplate1IsActive = template == 1;
            // The current DocSubtypeId is kept if it belongs to the new type. Otherwise the first
            // subtype of that type is chosen and written back into Document.
            SetDocumentSubType(Document.DocSubtypeId);
        }
        /// <summary>
        /// Async void: callers cannot await it, so the picker commands return before the upload
        /// ends; an exception thrown here is shown and logged, and the file is released at the end.
        /// </summary>
        private async void UploadAttachmentAsync(MediaFile file, string docSource)
        {
            try
            {
                int[] fileContent;
                using (var stream = file.GetStream())
                    fileContent = SerialiserHelper.ToByteArray(stream).Select(b => (int)b).ToArray();
                _userDialogs.ShowLoading("Uploading Attachment");
                // The file name is the last segment of the path, and the same name is used for
                // every service call of this upload.
                var fileName = file.Path.SplitPath().LastOrDefault();
                var response = await _documentService.BeginUploadAttachment(fileName, fileContent.Length);
                if (!response.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Warning", "Failed uploading attachment", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage)
                        ? response.ErrorMessage
                        : "Error Begin Upload Attachment"));
                    _userDialogs.HideLoading();
                    return;
                }
                // The server's begin response supplies the reference number that links the chunks,
                // the completion call and Document.ReferenceNumber.
                var referenceNumber = response.Data["referencenumber"].ToString();
                int bufferLengthBytes = 1000000;
                // Files for which ByteArayLengthToMb reports less than 1 are sent in
                // 65,536-element chunks, and larger files in 1,000,000-element chunks.
                if (fileContent.Length.ByteArayLengthToMb() < 1)
                {
                    bufferLengthBytes = 65536;
                }
                var chunks = SplitArray(fileContent, bufferLengthBytes);
                var offset = 0;
                // For example, 2,500,000 elements are sent as chunks of 1,000,000, 1,000,000 and
                // 500,000 at offsets 0, 1,000,000 and 2,000,000.
                foreach (var chunk in chunks)
                {
                    var uploadResponse = await _documentService.UploadAttachment(fileName, referenceNumber, offset, chunk);
                    if (!uploadResponse.IsOK())
                    {
                        await _pageDialogService.DisplayAlertAsync("Warning", "Failed uploading attachment", "OK");
                        _logger.LogAction(new Exception(!string.IsNullOrEmpty(uploadResponse.ErrorMessage)
                            ? uploadResponse.ErrorMessage
                            : $"Error Upload Attachment at offset{offset}"));
                        _userDialogs.HideLoading();
                        return;
                    }
                    // Adding the full buffer length gives the correct offset of each next chunk,
                    // because only the last chunk can be shorter.
                    offset += bufferLengthBytes;
                }
                var uploadCompleteResponse = await _documentService.CompleteUploadAttachment(fileName, referenceNumber);
                if (!uploadCompleteResponse.IsOK())
                {
                    await _pageDialogService.DisplayAlertAsync("Warning", "Failed uploading attachment", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(uploadCompleteResponse.ErrorMessage)
                        ? uploadCompleteResponse.ErrorMessage
                        : "Error Upload Attachment Complete"));
                    _userDialogs.HideLoading();
                    return;
                }
                _userDialogs.HideLoading();
                // Document's attachment fields change only after the completion call succeeds.
                // Every failure before that leaves them as they were.
                Document.FileName = file.Path.SplitPath().LastOrDefault();
                Document.ReferenceNumber = referenceNumber;
                IsAttachmentAvailable = true;
                // The file name's extension without its dot, e.g. "jpg" for "a/b.c/photo.jpg"; a name
                // with no dot yields an empty extension.
                Document.FileExtension = System.IO.Path.GetExtension(file.Path).TrimStart('.');
                Document.DocSource = docSource;
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }
            finally
            {
                file.Dispose();
            }
        }

        /// <summary>
        /// The chunk count is the length divided by the buffer length, rounded up. For example,
        /// 150,000 elements with a buffer of 65,536 give two full chunks and one of 18,928. An
        /// empty array gives no chunks. Chunks are produced lazily as the caller iterates, each one
        /// taken by skipping from the start of the array.
        /// </summary>
        private IEnumerable<int[]> SplitArray(int[] value, int bufferLength)
        {
            int countOfArray = value.Length / bufferLength;
            if (value.Length % bufferLength > 0)
                countOfArray++;
            for (int i = 0; i < countOfArray; i++)
            {
                yield return value.Skip(i * bufferLength).Take(bufferLength).ToArray();
            }
        }
    }
}
