// Stand-in for Prism.Forms (not served by any registry): the Prism.Services types the app calls.
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>
    /// Shows alerts through Page.DisplayAlert on the page that is showing, so the platform answers
    /// them.
    /// </summary>
    internal class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return PageChain.From(PageChain.Top()).Last().DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return PageChain.From(PageChain.Top()).Last().DisplayAlert(title, message, acceptButton, cancelButton);
        }
    }
}
