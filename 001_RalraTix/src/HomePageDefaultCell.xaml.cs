/*
 * XAML-compiled list cell whose row height is chosen per platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageDefaultCell : ViewCell
    {
        public HomePageDefaultCell()
        {
            // Arguments run iOS, Android, Windows Phone, so iOS gets 35 and the others 40.
            Height = Xamarin.Forms.Device.OnPlatform(35, 40, 40);

            InitializeComponent();
        }
    }
}
