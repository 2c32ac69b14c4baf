using Xamarin.Forms;

namespace RalraTix.Views
{
    /// <summary>
    /// View Attachment Page.
    /// </summary>
    public partial class ViewAttachmentPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewAttachmentPage"/> class.
        /// </summary>
        public ViewAttachmentPage()
        {
            // Assigns the PdfViewer field from the XAML, which OnDisappearing uses.
            InitializeComponent();
        }

        /// <summary>
        /// This method is called when the pdf document page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Releases the viewer's PDF document; this also runs when another page is pushed over
            // this one.
            PdfViewer.Unload();
            base.OnDisappearing();
        }

    }
}
