// Stands in for Prism.Core's and Prism.Forms' generic registration extensions.
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry containerRegistry, TInterface instance)
        {
            return containerRegistry.RegisterInstance(typeof(TInterface), instance);
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.Register(typeof(TFrom), typeof(TTo));
        }

        /// <summary>
        /// Registers the page under its navigation name (its type name when none is given); the
        /// view model comes from the naming convention.
        /// </summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
        {
            var type = typeof(TView);
            if (string.IsNullOrEmpty(name))
                name = type.Name;

            PageNavigationRegistry.Register(name, type);
            containerRegistry.Register(typeof(object), type, name);
        }

        /// <summary>
        /// Registers the page as above, with an explicit view model instead of the convention.
        /// </summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
            where TViewModel : class
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            containerRegistry.RegisterForNavigation<TView>(name);
        }
    }
}
