/*
 * Header model for a collapsible home page section: it shows a title, an icon, an optional count
 * badge and a background picked from a one-character status. ItemClicked runs the open or close
 * callback handed to the constructor, then flips IsOpen, which in turn turns the arrow through
 * IconRotation. Each setter skips unchanged values and raises notices for the computed properties
 * that depend on it, so bound views stay in step.
 */
using System;

using Xamarin.Forms;

using RalraTix.Infrastructure;

namespace RalraTix.HomePageCells
{
    public class HomeAccordionViewModel : ControlViewModelBase, IHomeItemViewModel
    {
        private readonly Action _openAction;
        private readonly Action _closeAction;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (string.Equals(_title, value))
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public char BackgroundStatus
        {
            get
            {
                return _backgroundStatus;
            }
            set
            {
                if (_backgroundStatus == value)
                {
                    return;
                }

                _backgroundStatus = value;
                RaisePropertyChanged("BackgroundImage");
                RaisePropertyChanged("BackgroundStatus");
            }
        }

        /// <summary>
        /// Closed sections turn the icon -90 degrees; open ones leave it at 0.
        /// </summary>
        public int IconRotation
        {
            get
            {
                return IsOpen ? 0 : -90;
            }
        }

        public int? Total
        {
            get
            {
                return _total;
            }
            set
            {
                if (_total == value)
                {
                    return;
                }

                _total = value;
                // ShowNumber is computed from Total, so its notice is raised here as well.
                RaisePropertyChanged("ShowNumber");
                RaisePropertyChanged("Total");
            }
        }

        /// <summary>
        /// Hides the badge when Total is null, zero or negative; a Total of 3 shows it.
        /// </summary>
        public bool ShowNumber
        {
            get
            {
                return Total != null && Total > 0;
            }
        }

        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                if (Equals(_icon, value))
                {
                    return;
                }

                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (_isOpen == value)
                {
                    return;
                }

                _isOpen = value;
                RaisePropertyChanged("IconRotation");
                RaisePropertyChanged("IsOpen");
            }
        }

        public ImageSource BackgroundImage
        {
            get
            {
                // 'R', 'O' and 'Y' pick their own backgrounds; any other code, including the
                // starting 'D', gives the plain alerts background.
                switch (BackgroundStatus)
                {
                    case 'R':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_bgalertsexpired");

                    case 'O':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_bgannouncementshighalert");

                    case 'Y':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_bgeventsfirstalert");

                    default:
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_bgalerts");
                }
            }
        }

        private string _title;
        private int? _total;
        private ImageSource _icon;
        private bool _isOpen;
        private char _backgroundStatus = 'D';

        /// <summary>
        /// Either callback may be null; ItemClicked then just toggles IsOpen without calling
        /// anything.
        /// </summary>
        public HomeAccordionViewModel(Action openAction, Action closeAction)
        {
            _openAction = openAction;
            _closeAction = closeAction;
        }

        public void ItemClicked()
        {
            // The callback is chosen from the state before the toggle, so a closed section runs
            // the open action and is marked open only after that action returns.
            if (IsOpen)
            {
                _closeAction?.Invoke();
            }
            else
            {
                _openAction?.Invoke();
            }

            IsOpen = !IsOpen;
        }

        protected override void SetViewModel()
        {
        }
    }
}
