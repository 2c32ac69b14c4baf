/*
 * Shows one attachment of a document passed in navigation parameters, either as a PDF stream or as
 * an image. On arrival it fetches a preview by the document's id and picks the display mode from
 * the file name's extension. A ".pdf" extension in any letter case fills PdfAttachmentStream. Any
 * other extension sets IsImageAttachment and an image source, so IsImageAttachment records which
 * of the two was filled.
 */
using System;
using System.IO;
using Acr.UserDialogs;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Infrastructure;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.ViewModels
{
    public class ViewAttachmentPageViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly IDocumentService _documentService;
        private readonly IUserDialogs _userDialogs;
        private ImageSource _photoAttachmentImageSource;
        private Stream _pdfAttachmentStream;
        private Document _document;
        private Media _attachment;
        private bool _isImageAttachment;

        public ImageSource PhotoAttachmentImageSource
        {
            get { return _photoAttachmentImageSource; }
            set
            {
                if (Equals(_photoAttachmentImageSource, value)) return;
                _photoAttachmentImageSource = value;
                RaisePropertyChanged(nameof(PhotoAttachmentImageSource));
            }
        }

        public Stream PdfAttachmentStream
        {
            get { return _pdfAttachmentStream; }
            set
            {
                if (Equals(_pdfAttachmentStream, value)) return;
                _pdfAttachmentStream = value;
                RaisePropertyChanged(nameof(PdfAttachmentStream));
            }
        }

        public Document Document
        {
            get { return _document; }
            set
            {
                if (Equals(_document, value)) return;
                _document = value;
                RaisePropertyChanged(nameof(Document));
            }
        }

        public Media Attachment
        {
            get { return _attachment; }
            set
            {
                if (Equals(_attachment, value)) return;
                _attachment = value;
                RaisePropertyChanged(nameof(Attachment));
            }
        }

        public bool IsImageAttachment
        {
            get { return _isImageAttachment; }
            set
            {
                if (_isImageAttachment == value) return;
                _isImageAttachment = value;
                RaisePropertyChanged(nameof(IsImageAttachment));
            }
        }

        public DelegateCommand GoBackCommand
        {
            get
            {
                // The true argument makes the back navigation modal.
                return new DelegateCommand(() => { _navigationService.GoBackAsync(null, true); });
            }
        }

        public ViewAttachmentPageViewModel(INavigationService navigationService,
            IDocumentService documentService, IUserDialogs userDialogs)
        {
            _navigationService = navigationService;
            _documentService = documentService;
            _userDialogs = userDialogs;
            SetViewModel();
        }

        protected sealed override void SetViewModel()
        {
        }

        /// <summary>
        /// Does nothing unless the Document key, named by the document details view model's enum,
        /// is present; its value must be a Document.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(DocumentDetailsPageViewModel.NavigationParameterName.Document.ToString()))
            {
                // The loading overlay is hidden at the end of this block. A failed preview leaves
                // Attachment null and the page empty.
                _userDialogs.ShowLoading("Loading Attachment");
                Document =
                    (Document)parameters[DocumentDetailsPageViewModel.NavigationParameterName.Document.ToString()];
                // GetData unwraps the service response. The code below treats a null result as no
                // attachment.
                Attachment =
                    (await _documentService.PreviewDocument(Document.DocId))
                    .GetData();
                // Path.GetExtension returns null for a null file name, which skips both branches.
                // It returns an empty string for a name without an extension, which falls through
                // to the image branch. For example, "Scan.PDF" gives ".PDF", which lowercases to
                // ".pdf", so the PDF branch runs.
                var extension = Path.GetExtension(Attachment?.FileName);
                if (extension != null)
                {
                    if (extension.ToLower().Equals(".pdf"))
                    {
                        IsImageAttachment = false;
                        if (Attachment.FileContent != null)
                        {
                            // A single stream is created for the PDF. Unlike the image source
                            // below, it is not recreated on each read.
                            PdfAttachmentStream = new MemoryStream(Attachment?.FileContent);
                        }

                    }
                    else
                    {
                        IsImageAttachment = true;
                        if (Attachment?.FileContent != null)
                        {
                            // The factory builds a new MemoryStream over the same bytes each time
                            // the image is loaded.
                            PhotoAttachmentImageSource = ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(Attachment?.FileContent);
                            });
                        }
                    }
                }
                _userDialogs.HideLoading();
            }
        }
    }
}
