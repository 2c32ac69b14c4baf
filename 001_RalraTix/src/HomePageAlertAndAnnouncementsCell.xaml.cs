/*
 * Defines a home-page list cell for alerts and announcements, with its row height set per
 * platform.
 */
using RalraTix.Common;
using RalraTix.Extensions;
using Prism.Events;
using Prism.Services;
using Xamarin.Forms;

namespace RalraTix
{
    public partial class HomePageAlertAndAnnouncementsCell : ViewCell
	{
        public HomePageAlertAndAnnouncementsCell()
        {
            // OnPlatform takes iOS, Android, Windows Phone in that order, so iOS gets 35 and the
            // others 40.
            this.Height = Device.OnPlatform<int>(35, 40, 40);

            InitializeComponent();
        }
    }
}
