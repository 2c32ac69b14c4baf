using System.ComponentModel;
using RalraTix.ViewModels.ProfilePageAccordions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views.ProfilePageAccordions
{
    /// <summary>
    /// The view for the profile page accordion section education: the stored educations as cells
    /// in view mode, and the two editable slots in edit mode.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePageEducation : ContentView
    {
        private EducationViewModel _viewModel;

        public ProfilePageEducation()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            _viewModel = BindingContext as EducationViewModel;
            if (_viewModel != null)
            {
                // A save reloads the educations into a new list, so the cells are rebuilt then.
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                AddCells();
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EducationViewModel.Educations))
            {
                AddCells();
            }
        }

        private void AddCells()
        {
            // A null or empty list leaves the layout untouched, so the "No records found." label
            // stays visible.
            if (_viewModel.IsEducationsEmpty)
            {
                return;
            }
            mainLayout.Children.Clear();
            foreach (var education in _viewModel.Educations)
            {
                var cellView = new EducationCellView { HeightRequest = Device.OnPlatform(55, 65, 55) };
                cellView.BindingContext = education;
                mainLayout.Children.Add(cellView);
            }
        }
    }
}
