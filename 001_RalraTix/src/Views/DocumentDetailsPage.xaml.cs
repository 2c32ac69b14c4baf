/*
 * Code-behind for the document details page, which has its view model validate the expiry date
 * each time the expiry date picker loses focus.
 */
using RalraTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentDetailsPage : ContentPage
    {
        public DocumentDetailsPage()
        {
            // Loads the XAML, whose AutowireViewModel setting attaches DocumentDetailsPageViewModel.
            InitializeComponent();
        }

        /// <summary>
        /// The cast is unchecked, so the binding context must be a DocumentDetailsPageViewModel
        /// here.
        /// </summary>
        void ExpiryDatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            ((DocumentDetailsPageViewModel)BindingContext).ValidateExpiryDateCommand.Execute();
        }
    }
}
