/*
 * Code-behind for a ContentView whose XAML is compiled at build time and loaded on construction.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentListPage : ContentView
    {
        public AssignmentListPage()
        {
            // Builds the XAML-defined content; its named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
