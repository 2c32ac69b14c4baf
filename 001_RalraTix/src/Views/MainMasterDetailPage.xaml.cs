using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterDetailPage : MasterDetailPage, IMasterDetailPageOptions
    {
        public MainMasterDetailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Read by Prism after each navigation; returning false closes the menu on phones, so it does
        /// not cover the new page.
        /// </summary>
        public bool IsPresentedAfterNavigation => !(Device.Idiom == TargetIdiom.Phone);
    }
}
