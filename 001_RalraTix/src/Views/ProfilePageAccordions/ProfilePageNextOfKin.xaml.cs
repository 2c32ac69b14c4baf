/*
 * A Xamarin.Forms view whose only behavior is its XAML layout.
 */
using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions
{
    public partial class ProfilePageNextOfKin : ContentView
	{
		public ProfilePageNextOfKin ()
		{
			// Loads the controls declared in the paired XAML file.
			InitializeComponent ();
		}
	}
}
