// Stands in for Prism.Unity.Forms' PrismApplication.
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.Unity
{
    /// <summary>
    /// Application on the Unity container. Its constructor does the whole start: the container,
    /// Prism's own registrations, the platform's, the application's, the navigation service and
    /// then OnInitialized.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        private readonly UnityContainerExtension _containerExtension;

        protected PrismApplication(IPlatformInitializer initializer)
        {
            // Every view model gets a navigation service bound to its page.
            ViewModelLocator.ViewModelFactory = (view, type) => view is Page page
                ? _containerExtension.Resolve(type, (typeof(INavigationService), CreateNavigationService(page)))
                : _containerExtension.Resolve(type);

            _containerExtension = new UnityContainerExtension();
            RegisterRequiredTypes(_containerExtension);
            initializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);

            NavigationService = CreateNavigationService(null);

            OnInitialized();
        }

        public IContainerProvider Container => _containerExtension;

        /// <summary>
        /// The application's navigation service, bound to no page.
        /// </summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        private void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IContainerExtension), _containerExtension);
            containerRegistry.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));
            containerRegistry.Register(typeof(INavigationService), typeof(PageNavigationService));
        }

        private INavigationService CreateNavigationService(Page page)
        {
            var navigationService = (PageNavigationService)_containerExtension.Resolve(typeof(INavigationService));
            navigationService.Page = page;

            return navigationService;
        }
    }
}
