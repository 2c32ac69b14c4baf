// Stand-in for Prism.Forms (not served by any registry): the Prism.Navigation types the app calls.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// Navigates to a registered page name, or replaces the main page with an absolute
        /// "app:///A/B/C" path.
        /// </summary>
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>
        /// Closes the top page; false when there is nothing to close.
        /// </summary>
        Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    /// <summary>
    /// Implemented by view models that want the navigation events of their page.
    /// </summary>
    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);

        void OnNavigatedTo(NavigationParameters parameters);

        void OnNavigatingTo(NavigationParameters parameters);
    }

    /// <summary>
    /// Implemented by a MasterDetailPage; IsPresented is set from it after a navigation changes its
    /// Detail.
    /// </summary>
    public interface IMasterDetailPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }

    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public enum NavigationMode
    {
        New,
        Back
    }

    public static class NavigationParametersExtensions
    {
        internal const string NavigationModeKey = "__NavigationMode";

        public static NavigationMode GetNavigationMode(this NavigationParameters parameters)
        {
            return (NavigationMode)parameters[NavigationModeKey];
        }
    }

    /// <summary>
    /// What is showing: the top modal page, else the main page, followed down through a
    /// MasterDetailPage's Detail and a NavigationPage's CurrentPage.
    /// </summary>
    internal static class PageChain
    {
        public static Page Top()
        {
            var mainPage = Application.Current.MainPage;
            return mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        }

        public static List<Page> From(Page page)
        {
            var chain = new List<Page>();
            while (page != null)
            {
                chain.Add(page);
                page = (page as MasterDetailPage)?.Detail ?? (page as NavigationPage)?.CurrentPage;
            }
            return chain;
        }

        /// <summary>
        /// The distinct view models along the chain; a NavigationPage inherits its parent's.
        /// </summary>
        public static List<INavigationAware> ViewModels(Page page)
        {
            return From(page).Select(x => x.BindingContext).OfType<INavigationAware>().Distinct().ToList();
        }
    }
}
