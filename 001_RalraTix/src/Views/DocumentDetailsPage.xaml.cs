using RalraTix.Common.Models;
using RalraTix.Controls;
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
        /// The "Issued by" entry's binding context is the autocomplete view model; each text change
        /// goes to its value-changed command, which searches on the first character.
        /// </summary>
        void AutoCompleteEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            (((BindableObject)sender).BindingContext as AutoCompleteViewModel)?.AutoCompleteValueChangedCommand.Execute(e.NewTextValue ?? "");
        }

        /// <summary>
        /// A tapped search result becomes the autocomplete's selection.
        /// </summary>
        void AutoCompleteList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            (((BindableObject)sender).BindingContext as AutoCompleteViewModel)?.AutoCompleteSelectionChangedCommand.Execute(((SearchResult)e.Item).Name);
        }

        void ExpiryDatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            ((DocumentDetailsPageViewModel)BindingContext).ValidateExpiryDateCommand.Execute();
        }
    }
}
