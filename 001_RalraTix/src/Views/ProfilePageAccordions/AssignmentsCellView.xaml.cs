/*
 * A Xamarin.Forms ContentView whose constructor only builds its XAML-declared layout through
 * InitializeComponent.
 */
using RalraTix.Converters;
using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions
{
    public partial class AssignmentsCellView : ContentView
    {
        public AssignmentsCellView()
        {
            InitializeComponent();
        }
    }
}
