/*
 * Home page announcement cell model that derives its icon from a one-character status: 'O' gives
 * the orange announcement image and every other code the yellow one. A change to IconStatus also
 * raises a notice for Icon so bindings fetch the new image.
 */
using Xamarin.Forms;

using RalraTix.ViewModels.HomePageCells;

namespace RalraTix.HomePageCells
{
    public class AnnouncementItemViewModel : HomeItemViewModelBase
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

        private char _iconStatus = 'Y';

        public override ImageSource Icon
        {
            get
            {
                switch (IconStatus)
                {
                    case 'O':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_annoucementsicon_orange");

                    default:
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_annoucementsyellow");
                }
            }
            // Writes are ignored; the image can only change through IconStatus.
            set { }
        }

        public AnnouncementItemViewModel()
        {
        }
    }
}
