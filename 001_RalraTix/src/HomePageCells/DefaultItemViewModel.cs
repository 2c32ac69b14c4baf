/*
 * Home page cell model that keeps whatever icon it is given, rather than deriving one from a
 * status code; implementing IDefaultItemViewModel lets the template selector pick the default cell
 * for any T.
 */
using Xamarin.Forms;

using RalraTix.ViewModels.HomePageCells;

namespace RalraTix.HomePageCells
{
    public class DefaultItemViewModel<T> : HomeItemViewModelBase, IDefaultItemViewModel
    {
        private ImageSource _icon;

        public override ImageSource Icon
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
    }
}
