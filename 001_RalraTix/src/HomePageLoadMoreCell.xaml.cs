/*
 * Defines a home-page "load more" list cell, with its row height set per platform.
 */
using RalraTix.Common;
using RalraTix.Extensions;
using Prism.Events;
using Prism.Services;
using Xamarin.Forms;

namespace RalraTix
{
    public partial class HomePageLoadMoreCell : ViewCell
    {
        public HomePageLoadMoreCell()
        {
            // iOS gets 15, while Android and Windows Phone get 20.
            this.Height = Device.OnPlatform<int>(15, 20, 20);

            InitializeComponent();
        }
    }
}
