/*
 * Trigger action that loads the bound attachment stream into a PDF viewer, but only when the view
 * model says the attachment is not an image.
 */
using RalraTix.ViewModels;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;

namespace RalraTix.Triggers
{
    public class IsStreamNotNullTriggerAction : TriggerAction<SfPdfViewer>
    {
        protected override void Invoke(SfPdfViewer pdfViewer)
        {
            // The cast requires the viewer's BindingContext to be a ViewAttachmentPageViewModel;
            // any other type throws InvalidCastException.
            if ((((ViewAttachmentPageViewModel)pdfViewer.BindingContext).IsImageAttachment == false))
                pdfViewer.LoadDocument(((ViewAttachmentPageViewModel)pdfViewer.BindingContext).PdfAttachmentStream);
        }
    }
}
