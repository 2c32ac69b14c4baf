/*
 * Profile accordion section that loads a member's documents and lets a tap open one in the
 * document details page. The constructor resolves its services from the shared Unity container and
 * starts SetViewModel. SetViewModel fetches the list for the current member, drops private
 * documents and wraps each remaining one in a ListItemViewModel whose command calls
 * NavigateToDocumentDetails. Errors while loading or navigating are shown in an alert and logged
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using RalraTix.ProfilePageAccordions;
using RalraTix.ViewModels.General;
using Unity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Logger;

namespace RalraTix.ViewModels.ProfilePageAccordions
{
    public class DocumentsViewModel : Infrastructure.ControlViewModelBase, IEditable
    {
        private readonly IDocumentService _documentService;
        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;

        private bool _isEdit;
        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
            set
            {
                if (_isEdit == value)
                    return;
                _isEdit = value;
                RaisePropertyChanged();
            }
        }

        private List<ListItemViewModel<Document>> _documentsList;
        public List<ListItemViewModel<Document>> DocumentsList
        {
            get
            {
                return _documentsList;
            }
            set
            {
                if (Equals(_documentsList, value))
                    return;
                _documentsList = value;

                RaisePropertyChanged();
            }
        }

        public DocumentsViewModel()
        {
            _documentService = UnityResolver.Instance.Resolve<IDocumentService>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            _navigationService = UnityResolver.Instance.Resolve<INavigationService>();
            _userDialogs = UnityResolver.Instance.Resolve<IUserDialogs>();

            // SetViewModel is async void, so the constructor returns before the documents arrive;
            // DocumentsList fills in later and announces itself through PropertyChanged.
            SetViewModel();
        }

        protected sealed override async void SetViewModel()
        {
            try
            {
                var documentresponse = await _documentService.GetDocumentList(_mainViewModel.Member.MemberId);

                if (!documentresponse.IsOK())
                {
                    // A failed response shows the server's message, or a fixed text when it has
                    // none, and logs the same text as an error before leaving the list untouched.
                    await _pageDialogService.DisplayAlertAsync("Error", !string.IsNullOrEmpty(documentresponse.ErrorMessage) ? documentresponse.ErrorMessage : "Error Getting Documents", "OK");
                    _logger.LogAction(new Exception(!string.IsNullOrEmpty(documentresponse.ErrorMessage) ? documentresponse.ErrorMessage : "Error Getting Documents"), LogType.Error);
                    return;
                }

                // Only documents with IsPrivate false are listed; when none remain, DocumentsList
                // keeps whatever it held before, which is null on first load.
                var data = documentresponse.GetData().Where(x => !x.IsPrivate).ToList();
                if (data != null && data.Count > 0)
                {
                    // Each item's icon is read from the document's DocumentIcon bytes through a
                    // stream factory, and each command captures its own document, so a tap opens
                    // that one.
                    DocumentsList = data.Select(o => new ListItemViewModel<Document>
                    {
                        Model = o,
                        ItemIcon = ImageSource.FromStream(() => new System.IO.MemoryStream(o.DocumentIcon)),
                        OnClickCommand = new DelegateCommand(() =>
                        {
                            NavigateToDocumentDetails(o);
                        })
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call or from a null Member, is
                // shown as a warning and logged instead of escaping the async void method.
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Error);
            }
        }

        private async void NavigateToDocumentDetails(Document document)
        {
            // The details page receives the enum names of DocumentPageAction and DocumentId as
            // keys, with ViewDocument as the action and the document's DocId as the id.
            var navigationParams = new NavigationParameters
            {
                { DocumentDetailsPageViewModel.NavigationParameterName.DocumentPageAction.ToString(), DocumentDetailsPageViewModel.DocumentPageAction.ViewDocument },
                { DocumentDetailsPageViewModel.NavigationParameterName.DocumentId.ToString(), document.DocId }
            };

            _userDialogs.ShowLoading("Loading Document");

            try
            {
                // The final true asks Prism for modal navigation; the loading indicator shown
                // above is hidden in finally whether this call succeeds or throws.
                await _navigationService.NavigateAsync("DocumentDetailsPage", navigationParams, true);
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Error);
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }
    }
}
