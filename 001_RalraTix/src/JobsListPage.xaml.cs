/*
 * Code-behind for a Xamarin.Forms content view whose layout is loaded from its XAML markup.
 */
using Xamarin.Forms;

namespace RalraTix
{
    public partial class JobsListPage : ContentView
    {
        public JobsListPage()
        {
            InitializeComponent();
        }
    }
}
