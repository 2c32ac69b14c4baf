using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Loads the XAML, whose AutowireViewModel setting attaches AboutPageViewModel.
            InitializeComponent();
        }
    }
}
