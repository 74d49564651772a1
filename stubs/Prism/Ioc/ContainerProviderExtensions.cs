// Stands in for Prism.Core's generic Resolve extensions.
namespace Prism.Ioc
{
    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }

        /// <summary>
        /// With T = object and a page's navigation name this gives a new instance of that page.
        /// </summary>
        public static T Resolve<T>(this IContainerProvider provider, string name)
        {
            return (T)provider.Resolve(typeof(T), name);
        }
    }
}
