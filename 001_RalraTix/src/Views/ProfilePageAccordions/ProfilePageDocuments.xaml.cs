using RalraTix.ViewModels.ProfilePageAccordions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views.ProfilePageAccordions
{
    /// <summary>
    /// The view for the profile page accordion section documents.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePageDocuments : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilePageDocuments" /> class.
        /// </summary>
		public ProfilePageDocuments()
        {
			InitializeComponent ();
		}

        /// <summary>
        /// Handles the binding context changed event and populates the view with data.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var viewModel = BindingContext as DocumentsViewModel;

            // A context that is not a DocumentsViewModel, or a null or empty list, leaves the
            // layout as it is.
            if (viewModel != null && viewModel.DocumentsList != null && viewModel.DocumentsList.Count > 0)
            {
                // Clearing first removes the XAML "No records found." label, so that label shows
                // only when there are no documents.
                mainLayout.Children.Clear();
                foreach (var documentViewModel in viewModel.DocumentsList)
                {
                    // The arguments are iOS, Android, WinPhone, so rows are 55 high on iOS and 65
                    // on Android.
                    DocumentsCellView documentsCellView = new DocumentsCellView() { HeightRequest = Device.OnPlatform(55, 65, 55) };
                    documentsCellView.BindingContext = documentViewModel;
                    mainLayout.Children.Add(documentsCellView);
                }
            }
        }
    }
}
