using RalraTix.Common.Models;
using RalraTix.ViewModels.General;
using RalraTix.ViewModels.ProfilePageAccordions;
using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions
{
    /// <summary>
    /// Main layout for the assignments accordion view.
    /// </summary>
    public partial class ProfilePageAssignments : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilePageAssignments"/> class.
        /// </summary>
        public ProfilePageAssignments()
        {
            this.InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var viewModel = this.BindingContext as AssignmentsViewModel;
            // A null or empty list shows only the "No records found." label.
            if (viewModel != null && viewModel.AssignmentsList != null && viewModel.AssignmentsList.Count > 0)
            {
                // Removes that label and any rows from an earlier binding context before the rows
                // are rebuilt.
                this.mainLayout.Children.Clear();
                foreach (ListItemViewModel<Assignment> assgnmentItemViewModel in viewModel.AssignmentsList)
                {
                    // Heights are given in iOS, Android, WinPhone order: 55, 65, 55.
                    var cellView = new AssignmentsCellView { HeightRequest = Device.OnPlatform<int>(55, 65, 55) };
                    cellView.BindingContext = assgnmentItemViewModel;
                    this.mainLayout.Children.Add(cellView);
                }
            }
            else if (viewModel != null)
            {
                // Rows of an earlier binding context are removed and the label is shown again.
                this.mainLayout.Children.Clear();
                this.mainLayout.Children.Add(this.noRecordsLabel);
            }
        }
    }
}
