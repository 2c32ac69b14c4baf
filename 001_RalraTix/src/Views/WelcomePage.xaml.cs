/*
 * Xamarin.Forms page that builds its XAML-defined layout and hides the navigation bar.
 */
using Xamarin.Forms;

namespace RalraTix.Views
{
    public partial class WelcomePage : ContentPage
    {
        public WelcomePage()
        {
            InitializeComponent();
            // The setting only has an effect when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
