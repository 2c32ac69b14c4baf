/*
 * Xamarin.Forms content view that builds its layout from its companion XAML.
 */
using Xamarin.Forms;

using RalraTix.Converters;

namespace RalraTix.Views.ProfilePageAccordions
{
    public partial class EducationCellView : ContentView
    {
        public EducationCellView()
        {
            // Loads the XAML; fields for named elements stay null until this runs.
            InitializeComponent();
        }

    }
}
