/*
 * Code-behind for a content view whose XAML is compiled at build time; it only loads that markup.
 */
using RalraTix.ViewModels.ProfilePageAccordions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views.ProfilePageAccordions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePageContactInformation : ContentView
    {
        public ProfilePageContactInformation()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
