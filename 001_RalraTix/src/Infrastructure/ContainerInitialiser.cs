/*
 * Fills the Unity container that the app resolves everything from: pages for Prism navigation,
 * view models, shared infrastructure and the data services. RegisterTypes runs these groups in a
 * fixed order. A later registration for the same interface replaces the earlier unnamed one, so
 * the fake services, added last, take the place of the concrete ones whenever the config flag is
 * set. Most services use ContainerControlledLifetimeManager, so one instance is shared for the
 * container's lifetime.
 */
using Unity;
using Unity.Lifetime;
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;
using RalraTix.Services;
using RalraTix.Services.Internal;
using RalraTix.Services.Interfaces;
using RalraTix.ViewModels;
using Prism.Unity;
using Xamarin.Forms;
using Xamariners.Core.Shared.Service.Interface.Providers;
using RalraTix.Views;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using FakeServices = RalraTix.Fake.Services;

namespace RalraTix.Infrastructure
{
    public static class ContainerInitialiser
    {
        public static void RegisterTypes(IUnityContainer container)
        {
            // Each page is registered for navigation under its type name, which is the key Prism
            // navigation looks up.
            container.RegisterTypeForNavigation<NavigationPage>();
            #region Pages

            container.RegisterTypeForNavigation<WelcomePage>();
            container.RegisterTypeForNavigation<SignUpPage>();
            container.RegisterTypeForNavigation<LogInPage>();

            container.RegisterTypeForNavigation<DashboardPage>();
            container.RegisterTypeForNavigation<MainMasterDetailPage>();

            container.RegisterTypeForNavigation<ProfilePage>();
            container.RegisterTypeForNavigation<AboutPage>();
            #region Document
            container.RegisterTypeForNavigation<DocumentDetailsPage>();
            container.RegisterTypeForNavigation<ViewAttachmentPage>();
            #endregion
            container.RegisterTypeForNavigation<AssignmentDetailsPage>();
            #endregion
            
            #region Pages ViewModels
            
            container.RegisterType<HomePageViewModel>();
            container.RegisterType<AssignmentListPageViewModel>();
            // This view model is registered under a name, so it is found by that name. The other
            // view models here are unnamed and get a new instance on each resolve.
            container.RegisterType<DocumentListPageViewModel>("DocumentListPageViewModel");
            container.RegisterType<JobsListPageViewModel>();
            container.RegisterType<CalendarListPageViewModel>();
            // The main view model is a singleton, so every page that resolves IMainViewModel
            // shares the same instance and its state.
            container.RegisterType<IMainViewModel, MainViewModel>(new ContainerControlledLifetimeManager());
            #endregion
            
            RegisterCommonServices(container);
            RegisterConcreteServices(container);
            // The flag must equal the exact string "true"; any other value leaves the concrete
            // services in place.
            if (PCLAppConfig.ConfigurationManager.AppSettings["services.fake"] == "true")
                RegisterFakeServices(container);
        }

        private static void RegisterCommonServices(IUnityContainer container)
        {
            container.RegisterType<IWebApiRestClient, WebApiRestClient>(new ContainerControlledLifetimeManager());

            // The credentials provider and the client state are both singletons. The provider
            // therefore receives the one shared state, and the username, password and member id it
            // writes land on the member that every other consumer sees.
            container.RegisterType<ICredentialsProvider, ClientCredentialsProvider>(
                new ContainerControlledLifetimeManager());

            container.RegisterType<IRalraTixClientState, ClientState>(
                new ContainerControlledLifetimeManager());

            // No lifetime manager is given, so each resolve creates a new local authentication
            // manager.
            container.RegisterType<ILocalAuthenticationManager, LocalAuthenticationManager>();

            container.RegisterType<IInitialiserService, InitialiserService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IErrorService, ErrorService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILogger, TraceLogger>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMD5Cryptor, MD5Cryptor>(new ContainerControlledLifetimeManager());

            // Existing plugin instances are registered rather than types, so the container hands
            // out those same objects instead of constructing new ones.
            container.RegisterInstance(UserDialogs.Instance, new ContainerControlledLifetimeManager());
            container.RegisterInstance(CrossDeviceInfo.Current, new ContainerControlledLifetimeManager());
        }

        private static void RegisterConcreteServices(IUnityContainer container)
        {
            container.RegisterType<IAlertService, AlertService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAnnouncementService, AnnouncementService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAssignmentService, AssignmentService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentService, DocumentService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEventService, EventService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGeneralService, GeneralService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IJobService, JobService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMemberService, MemberService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingService, SettingService>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers the same nine interfaces as RegisterConcreteServices with the fake
        /// implementations. Because this method runs after that one, these registrations replace
        /// the concrete ones.
        /// </summary>
        private static void RegisterFakeServices(IUnityContainer container)
        {
            container.RegisterType<IAlertService, FakeServices.AlertService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAnnouncementService, FakeServices.AnnouncementService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAssignmentService, FakeServices.AssignmentService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentService, FakeServices.DocumentService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEventService, FakeServices.EventService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGeneralService, FakeServices.GeneralService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IJobService, FakeServices.JobService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMemberService, FakeServices.MemberService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingService, FakeServices.SettingService>(new ContainerControlledLifetimeManager());
        }
    }
}
