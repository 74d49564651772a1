// Stands in for Prism.Plugin.Popups' registration extension.
using Prism.Navigation;
using Prism.Plugin.Popups;

namespace Prism.Ioc
{
    public static class PopupRegistrationExtensions
    {
        /// <summary>
        /// Makes every INavigationService put popup pages on the popup stack.
        /// </summary>
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.Register(typeof(INavigationService), typeof(PopupPageNavigationService));
        }
    }
}
