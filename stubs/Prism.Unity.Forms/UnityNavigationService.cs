// Stand-in for Prism.Unity.Forms (not served by any registry): navigation over pages registered
// in the Unity container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    /// <summary>
    /// Navigation from one page, or, without a page, from whatever is showing.
    /// </summary>
    internal class UnityNavigationService : INavigationService
    {
        private const string AbsolutePrefix = "app:///";

        private readonly IUnityContainer _container;
        private readonly Page _page;

        public UnityNavigationService(IUnityContainer container, Page page)
        {
            _container = container;
            _page = page;
        }

        /// <summary>
        /// An absolute path, or the first page, becomes the main page and closes every modal page.
        /// Otherwise the page is pushed on the NavigationPage around the current page (or the
        /// Detail of a MasterDetailPage), or modally where asked or where there is none.
        /// </summary>
        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var application = Application.Current;
            var absolute = name.StartsWith(AbsolutePrefix);
            var segments = (absolute ? name.Substring(AbsolutePrefix.Length) : name).Split('/');
            parameters = WithMode(parameters, NavigationMode.New);

            var current = _page ?? PageChain.Top();
            var navigationPage = absolute || application.MainPage == null || useModalNavigation == true
                ? null
                : current.Parent as NavigationPage ?? (current as MasterDetailPage)?.Detail as NavigationPage ?? current as NavigationPage;
            var leaving = PageChain.ViewModels(navigationPage?.CurrentPage ?? PageChain.Top());

            var page = CreatePage(segments, 0);
            var arriving = PageChain.ViewModels(page);
            arriving.ForEach(x => x.OnNavigatingTo(parameters));

            MasterDetailPage changedMasterDetail;
            if (absolute || application.MainPage == null)
            {
                while (application.MainPage?.Navigation.ModalStack.Count > 0)
                {
                    await application.MainPage.Navigation.PopModalAsync(false);
                }
                application.MainPage = page;
                changedMasterDetail = page as MasterDetailPage;
            }
            else if (navigationPage != null)
            {
                // A push inside the Detail leaves the Detail, and so the menu, as they are.
                await navigationPage.PushAsync(page, animated);
                changedMasterDetail = null;
            }
            else
            {
                await application.MainPage.Navigation.PushModalAsync(page, animated);
                changedMasterDetail = null;
            }

            leaving.ForEach(x => x.OnNavigatedFrom(parameters));
            arriving.ForEach(x => x.OnNavigatedTo(parameters));
            if (changedMasterDetail is IMasterDetailPageOptions options)
            {
                changedMasterDetail.IsPresented = options.IsPresentedAfterNavigation;
            }
        }

        /// <summary>
        /// Pops the top modal page, else the top of the NavigationPage that is showing. The page
        /// shown again gets the parameters with the navigation mode Back.
        /// </summary>
        public async Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var mainPage = Application.Current.MainPage;
            Page left;
            if (mainPage.Navigation.ModalStack.Count > 0 && useModalNavigation != false)
            {
                left = await mainPage.Navigation.PopModalAsync(animated);
            }
            else
            {
                var navigationPage = PageChain.From(mainPage).OfType<NavigationPage>().LastOrDefault();
                if (navigationPage == null || navigationPage.StackDepth < 2)
                {
                    return false;
                }
                left = await navigationPage.PopAsync(animated);
            }

            parameters = WithMode(parameters, NavigationMode.Back);
            PageChain.ViewModels(left).ForEach(x => x.OnNavigatedFrom(parameters));
            var shown = PageChain.ViewModels(PageChain.Top());
            shown.ForEach(x => x.OnNavigatingTo(parameters));
            shown.ForEach(x => x.OnNavigatedTo(parameters));
            return true;
        }

        /// <summary>
        /// Builds the page for segments[index]; a NavigationPage takes the next segment's page as
        /// its root and a MasterDetailPage as its Detail.
        /// </summary>
        private Page CreatePage(string[] segments, int index)
        {
            var name = segments[index];
            if (!_container.IsRegistered(typeof(object), name))
            {
                throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");
            }
            var child = index + 1 < segments.Length ? CreatePage(segments, index + 1) : null;
            var page = (Page)_container.Resolve(typeof(object), name,
                child == null ? new ResolverOverride[0] : new ResolverOverride[] { new ParameterOverride("root", child).OnType<NavigationPage>() });
            if (page is MasterDetailPage masterDetailPage && child != null)
            {
                masterDetailPage.Detail = child;
            }
            return page;
        }

        private static NavigationParameters WithMode(NavigationParameters parameters, NavigationMode mode)
        {
            var result = new NavigationParameters();
            foreach (var pair in parameters ?? new NavigationParameters())
            {
                result[pair.Key] = pair.Value;
            }
            result[NavigationParametersExtensions.NavigationModeKey] = mode;
            return result;
        }
    }
}
