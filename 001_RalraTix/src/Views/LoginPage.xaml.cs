/*
 * Content page that loads its compiled XAML layout when built and shows no navigation bar.
 */
using RalraTix.Resources.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogInPage : ContentPage
	{
		public LogInPage()
		{
			InitializeComponent();

			// Takes effect only while this page sits inside a NavigationPage.
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
