/*
 * Backs a page that lists the current member's documents. The constructor resolves its services
 * from the Unity container and starts loading right away. Loading fetches the member's document
 * list, wraps each document in a list-item view model with an alert icon and an item icon, and
 * then publishes the collection and its count. Picking an item opens the details page in view mode
 * for that document and clears the selection, while the add command opens the same page in add
 * mode.
 */
using Acr.UserDialogs;
using Unity;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using RalraTix.ViewModels;
using RalraTix.ViewModels.General;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix
{
    public class DocumentListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// These services are filled in by the constructor before SetViewModel runs, because
        /// loading uses the document service, the main view model and the dialogs straight away.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IDocumentService _documentService;
        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        private readonly IUserDialogs _userDialogs;

        #region --- Public Properties ---

        /// <summary>
        /// On each load the whole collection is replaced rather than changed in place, so the
        /// setter raises a single change notification.
        /// </summary>
        private ObservableCollection<ListItemViewModel<Document>> _documentsList;

        public ObservableCollection<ListItemViewModel<Document>> DocumentsList
        {
            get { return _documentsList; }
            set
            {
                if (Equals(_documentsList, value)) return;
                _documentsList = value;
                RaisePropertyChanged(nameof(DocumentsList));
            }
        }

        private int _documentCount;

        public int DocumentCount
        {
            get { return _documentCount; }
            set
            {
                if (_documentCount == value) return;
                _documentCount = value;
                RaisePropertyChanged(nameof(DocumentCount));
            }
        }

        private ListItemViewModel<Document> _selectedDocument;

        /// <summary>
        /// A non-null value starts navigation to the details page. A null value only clears the
        /// selection and forces the list to refresh.
        /// </summary>
        public ListItemViewModel<Document> SelectedDocument
        {
            get { return _selectedDocument; }
            set
            {
                if (Equals(_selectedDocument, value)) return;
                if (value == null)
                {
                    SetProperty(ref _selectedDocument, value);
                    RaisePropertyChanged("DocumentsList"); // hack to force deselection of selected item
                    return;
                }
                if (Equals(_selectedDocument, value)) return;
                // Stored before the reset to null below, which then clears it so the same item can
                // be tapped again.
                SetProperty(ref _selectedDocument, value);
                // The keys are the enum names as strings, so the details page must read them the
                // same way. The document id comes from the selected item's model.
                var navParams = new NavigationParameters
                {
                    { DocumentDetailsPageViewModel.NavigationParameterName.DocumentPageAction.ToString(),DocumentDetailsPageViewModel.DocumentPageAction.ViewDocument },
                    { DocumentDetailsPageViewModel.NavigationParameterName.DocumentId.ToString(),value.Model.DocId }
                };
                _userDialogs.ShowLoading("Loading Document");
                // The finally hides the loading indicator even when the navigation call throws
                // before it returns.
                try
                {
                    _navigationService.NavigateAsync("DocumentDetailsPage", navParams, true);
                    // Setting the property to null goes back through the setter's null branch,
                    // which clears the highlighted row.
                    SelectedDocument = null;
                }
                finally
                {
                    _userDialogs.HideLoading();
                }
            }
        }

        public DelegateCommand AddNewDocumentCommand
        {
            get
            {
                // Each read of the property builds a new command. It passes only the AddDocument
                // action, with no document id.
                return new DelegateCommand(() =>
                {
                    var navParams = new NavigationParameters
                    {
                        {  DocumentDetailsPageViewModel.NavigationParameterName.DocumentPageAction.ToString(),DocumentDetailsPageViewModel.DocumentPageAction.AddDocument }
                    };
                    _navigationService.NavigateAsync("DocumentDetailsPage", navParams, true);
                });
            }
        }

        public DelegateCommand EmailDocumentCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                });
            }
        }
        #endregion

        #region --- Constructor ---
        public DocumentListPageViewModel()
        {
            _navigationService = UnityResolver.Instance.Resolve<INavigationService>();
            _documentService = UnityResolver.Instance.Resolve<IDocumentService>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            _userDialogs = UnityResolver.Instance.Resolve<IUserDialogs>();

            // The services are resolved first because SetViewModel uses them as soon as it is
            // called.
            SetViewModel();
        }
        #endregion

        #region --- Overrides ---
        /// <summary>
        /// The method is async void, so the constructor and OnNavigatingTo return at its first
        /// await, before the list arrives. Any exception is handled inside the method.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            _userDialogs.ShowLoading("Loading");
            try
            {
                Title = "Document";
                // The main view model must already hold a member. A null member throws here and
                // ends in the catch block, which shows the exception message.
                var response = await _documentService.GetDocumentList(_mainViewModel.Member.MemberId);
                if (response.IsOK())
                {
                    var dList = new ObservableCollection<ListItemViewModel<Document>>();
                    foreach (var item in response.GetData<List<Document>>())
                    {
                        dList.Add(new ListItemViewModel<Document>
                        {
                            Model = item,
                            AlertIcon = GetIcon(item.ColorCode),
                            ItemIcon = ImageSource.FromStream(() => new MemoryStream(item.DocumentIcon))
                        });
                    }
                    DocumentsList = new ObservableCollection<ListItemViewModel<Document>>(dList);
                    // The count follows the number of items built. For example, three returned
                    // documents give three.
                    DocumentCount = dList.Count;
                }
                else
                {
                    // The service's own error message is shown and logged when it has one;
                    // otherwise a fixed fallback text is used.
                    await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Document List", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Document List"));
                }
            }
            catch (Exception ex)
            {
                // The indicator is hidden before the alert so the alert is not covered by the
                // loading overlay.
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex);
            }

            _userDialogs.HideLoading();
        }

        /// <summary>
        /// Only the first letter is checked, ignoring case. For example, "red" becomes 'R' and
        /// gives AlertRed, "orange" gives AlertOrange, and "Green" falls to the default and gets no
        /// icon. A null or empty code gives the yellow icon.
        /// </summary>
        private ImageSource GetIcon(string color)
        {
            if (string.IsNullOrEmpty(color))
                return Forms9Patch.ImageSource.FromMultiResource($"RalraTix.Resources.Images.Views.DocumentListPage.AlertYellow");

            switch (color.ToUpper()[0])
            {
                case 'R':
                    return Forms9Patch.ImageSource.FromMultiResource($"RalraTix.Resources.Images.Views.DocumentListPage.AlertRed");
                case 'O':
                    return Forms9Patch.ImageSource.FromMultiResource($"RalraTix.Resources.Images.Views.DocumentListPage.AlertOrange");
                case 'Y':
                    return Forms9Patch.ImageSource.FromMultiResource($"RalraTix.Resources.Images.Views.DocumentListPage.AlertYellow");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reloads only when PageAction is Reload or when returning by back navigation; any
        /// other arrival keeps the current list.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Both ContainsKey checks come before the lookups. The PageAction value is cast to
            // CommonPageAction, so it must hold that enum type.
            if ((parameters.ContainsKey(CommonNavigationParameterName.PageAction.ToString()) &&
                (CommonPageAction)parameters[CommonNavigationParameterName.PageAction.ToString()] == CommonPageAction.Reload)
                || (parameters.ContainsKey("__NavigationMode") &&
                parameters.GetNavigationMode() == NavigationMode.Back))
            {
                SetViewModel();
            }
        }
        #endregion

    }
}
