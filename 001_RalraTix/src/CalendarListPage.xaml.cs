/*
 * A ContentView whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace RalraTix
{
    public partial class CalendarListPage : ContentView
    {
        public CalendarListPage()
        {
            InitializeComponent();
        }
    }
}
