/*
 * About page view model whose constructor runs SetViewModel, which builds a toast action carrying
 * fixed text.
 */
using Acr.UserDialogs;

using RalraTix.Infrastructure;

namespace RalraTix.ViewModels
{
    public class AboutPageViewModel : ViewModelBase
    {
        public AboutPageViewModel()
        {
            SetViewModel();
        }

        protected override void SetViewModel()
        {
            var testDialog = new ToastAction().SetText("inside AboutPageViewModel");
        }
    }
}
