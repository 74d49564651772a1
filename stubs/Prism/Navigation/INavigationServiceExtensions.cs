// Stands in for Prism.Forms' INavigationService extensions.
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public static class INavigationServiceExtensions
    {
        /// <summary>
        /// The absolute path from the application's main page to the page the service belongs to,
        /// e.g. "/MasterDetailPage/NavigationPage/HomePage/WebViewPage". Pages shown modally or as
        /// popups carry "?useModalNavigation=true", except the last one.
        /// </summary>
        public static string GetNavigationUriPath(this INavigationService navigationService)
        {
            var page = ((PageNavigationService)navigationService).Page ?? PageUtilities.GetDisplayedPage();
            var segments = new Stack<string>();
            var isLast = true;

            while (page != null)
            {
                var name = PageNavigationRegistry.GetName(page.GetType());
                var parent = page.Parent;

                if (parent is NavigationPage navigationPage)
                {
                    var stack = navigationPage.Navigation.NavigationStack.ToList();
                    for (var i = stack.IndexOf(page); i > 0; i--)
                    {
                        segments.Push(name);
                        page = stack[i - 1];
                        name = PageNavigationRegistry.GetName(page.GetType());
                    }

                    segments.Push(name);
                    page = navigationPage;
                }
                else if (parent is Page parentPage)
                {
                    segments.Push(name);
                    page = parentPage;
                }
                else
                {
                    // A top page: a popup, a modal page or the main page.
                    var below = GetPageBelow(page);
                    segments.Push(below != null && !isLast ? name + "?useModalNavigation=true" : name);
                    page = below;
                }

                isLast = false;
            }

            return "/" + string.Join("/", segments);
        }

        /// <summary>
        /// The page shown under a popup or modal page; null for the main page.
        /// </summary>
        private static Page GetPageBelow(Page page)
        {
            if (page is PopupPage popupPage)
            {
                var popupStack = PopupNavigation.Instance.PopupStack.ToList();
                var index = popupStack.IndexOf(popupPage);
                if (index < 0)
                    return null;

                return index > 0 ? popupStack[index - 1] : PageUtilities.GetDisplayedPage();
            }

            var mainPage = Application.Current?.MainPage;
            if (mainPage == null)
                return null;

            var modalStack = mainPage.Navigation.ModalStack.ToList();
            var modalIndex = modalStack.IndexOf(page);
            if (modalIndex < 0)
                return null;

            return PageUtilities.GetDisplayedPage(modalIndex > 0 ? modalStack[modalIndex - 1] : mainPage);
        }
    }
}
