/*
 * Xamarin.Forms view whose only behaviour is loading its XAML layout.
 */
using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions
{
    public partial class ProfilePageMainAccordion : ContentView
    {
        public ProfilePageMainAccordion()
        {
            // Builds the child elements declared in the paired XAML.
            this.InitializeComponent();
        }
    }
}
