using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions
{
    public partial class ProfilePageContactInformation : ContentView
    {
        public ProfilePageContactInformation()
        {
            // Loads the layout from the paired XAML; named elements stay null until then.
            InitializeComponent();
        }
    }
}
