/*
 * Declares a Xamarin.Forms ContentView whose constructor builds its layout from XAML.
 */
using Xamarin.Forms;
namespace RalraTix
{
    public partial class DocumentListPage : ContentView
    {
        public DocumentListPage()
        {
            InitializeComponent();
        }
    }
}
