/*
 * List cell for the home page, with a platform-dependent row height and XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix {
	public partial class HomePageEventCell : ViewCell {
		public HomePageEventCell () {
			// Arguments are iOS, Android, then Windows Phone, so Android rows get 45 and the
			// others 40.
			this.Height = Xamarin.Forms.Device.OnPlatform( 40, 45, 40 );

            InitializeComponent();
		}
	}
}
