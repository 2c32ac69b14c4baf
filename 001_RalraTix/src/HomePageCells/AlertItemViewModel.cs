/*
 * Home page alert cell model whose icon image follows a one-character status code: 'O' picks the
 * orange alert image, 'R' the red one, and any other code the default first-alert image. Setting
 * IconStatus raises change notices for both Icon and IconStatus, so bound views reload the image.
 */
using Xamarin.Forms;

using RalraTix.ViewModels.HomePageCells;

namespace RalraTix.HomePageCells
{
    public class AlertItemViewModel : HomeItemViewModelBase
    {
        public char IconStatus
        {
            get
            {
                return _iconStatus;
            }
            set
            {
                if (_iconStatus == value)
                {
                    return;
                }

                _iconStatus = value;
                RaisePropertyChanged("Icon");
                RaisePropertyChanged("IconStatus");
            }
        }

        /// <summary>
        /// Starts at 'Y', which matches no case in Icon and so shows the default image.
        /// </summary>
        private char _iconStatus = 'Y';

        public override ImageSource Icon
        {
            get
            {
                switch (IconStatus)
                {
                    case 'O':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_alertorange");

                    case 'R':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_alertred");

                    default:
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_alertitemfirsticon");
                }
            }
            set { }
        }

        public AlertItemViewModel()
        {
        }
    }
}
