/*
 * Generic row wrapper that pairs a model with an alert icon, an item icon and a tap command for
 * list binding.
 */
using Prism.Commands;
using Xamarin.Forms;

namespace RalraTix.ViewModels.General
{
    public class ListItemViewModel<TModel>
    {
        public TModel Model { get; set; }

        public ImageSource AlertIcon { get; set; }

        public ImageSource ItemIcon { get; set; }

        public DelegateCommand OnClickCommand { get; set; }
    }
}
