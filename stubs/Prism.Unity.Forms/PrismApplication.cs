// Stand-in for Prism.Unity.Forms (not served by any registry): the Prism.Unity types the app calls.
using System;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    /// <summary>
    /// Registers the platform's types in the application's container.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IUnityContainer container);
    }

    /// <summary>
    /// Application on a Unity container. The constructor sets up the container, the navigation
    /// service, the dialog service and the event aggregator, then runs RegisterTypes, the platform
    /// initializer and OnInitialized.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new UnityContainer();
            NavigationService = new UnityNavigationService(Container, null);
            Container.RegisterInstance<IPageDialogService>(new PageDialogService());
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            ViewModelLocator.ViewModelFactory = CreateViewModel;
            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        public IUnityContainer Container { get; }

        /// <summary>
        /// Navigates from whatever is showing.
        /// </summary>
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();

        /// <summary>
        /// A page's view model gets a navigation service of that page as its navigationService.
        /// </summary>
        private object CreateViewModel(BindableObject view, Type viewModelType)
        {
            if (view is Page page)
            {
                var navigationService = new UnityNavigationService(Container, page);
                return Container.Resolve(viewModelType,
                    new ParameterOverride("navigationService", navigationService).OnType(viewModelType));
            }
            return Container.Resolve(viewModelType);
        }
    }

    public static class PrismUnityExtensions
    {
        /// <summary>
        /// Registers the page under its class name, the name navigation uses. Registering again
        /// replaces the earlier registration.
        /// </summary>
        public static void RegisterTypeForNavigation<TView>(this IUnityContainer container) where TView : Page
        {
            container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
        }
    }
}
