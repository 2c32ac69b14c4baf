/*
 * A news list cell with a per-platform row height that, when tapped, opens the bound item's linked
 * URL in the device's handler.
 */
using System;

using Xamarin.Forms;

namespace RalraTix
{
	public partial class HomePageNewsCell : ViewCell
	{
		public HomePageNewsCell()
		{
            // Arguments follow iOS, Android, Windows Phone order.
            Height = Device.OnPlatform<int>(70, 75, 40);
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var newsItem = BindingContext as NewsItemViewModel;
            // A null or empty link makes the tap do nothing.
            if (!string.IsNullOrEmpty(newsItem.LinkedUrl))
            {
                Device.OpenUri(new Uri(newsItem.LinkedUrl));
            }
        }
	}
}
