/*
 * Code-behind for the assignment details page, which has its view model validate the end date each
 * time the end date picker loses focus.
 */
using RalraTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentDetailsPage : ContentPage
    {
        public AssignmentDetailsPage()
        {
            // Loads the XAML, whose AutowireViewModel setting attaches AssignmentDetailsPageViewModel.
            InitializeComponent();
        }

        /// <summary>
        /// The cast is unchecked, so the binding context must be an AssignmentDetailsPageViewModel
        /// here.
        /// </summary>
        void EndDatePicker_OnUnfocused(object sender, FocusEventArgs e)
        {
            ((AssignmentDetailsPageViewModel)BindingContext).ValidateEndDateCommand.Execute();
        }
    }
}
