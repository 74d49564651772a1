// Stands in for Prism.Forms' page helpers used by navigation.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal static class PageUtilities
    {
        /// <summary>
        /// The page the user sees inside <paramref name="page"/>: a master-detail page's Detail, a
        /// navigation page's top page, followed down.
        /// </summary>
        public static Page GetDisplayedPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyoutPage when flyoutPage.Detail != null:
                    return GetDisplayedPage(flyoutPage.Detail);
                case NavigationPage navigationPage when navigationPage.CurrentPage != null:
                    return GetDisplayedPage(navigationPage.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>
        /// The page the user sees in the application: inside the top modal page, else inside the
        /// main page. Popups are not looked at.
        /// </summary>
        public static Page GetDisplayedPage()
        {
            var mainPage = Application.Current?.MainPage;
            if (mainPage == null)
                return null;

            var modalStack = mainPage.Navigation.ModalStack;
            return GetDisplayedPage(modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : mainPage);
        }

        /// <summary>
        /// Whether the page hangs, through its parents, on the application.
        /// </summary>
        public static bool IsAttached(Element element)
        {
            while (element != null && !(element is Application))
                element = element.Parent;

            return element != null;
        }

        /// <summary>
        /// The nearest navigation page above <paramref name="page"/> (or the page itself), up to
        /// the modal page or main page it sits in.
        /// </summary>
        public static NavigationPage GetNavigationPage(Page page)
        {
            Element element = page;
            while (element != null && !(element is Application))
            {
                if (element is NavigationPage navigationPage)
                    return navigationPage;

                element = element.Parent;
            }

            return null;
        }

        public static void OnNavigatedFrom(Page page, INavigationParameters parameters)
        {
            foreach (var target in GetNavigatedAware(page, new HashSet<INavigatedAware>()))
                target.OnNavigatedFrom(parameters);
        }

        public static void OnNavigatedTo(Page page, INavigationParameters parameters)
        {
            OnNavigatedTo(page, parameters, new HashSet<INavigatedAware>());
        }

        /// <summary>
        /// Skips the targets in <paramref name="notified"/>, so that a page holding its parent's
        /// view model (a navigation page inside a master-detail page) does not call it twice.
        /// </summary>
        public static void OnNavigatedTo(Page page, INavigationParameters parameters, HashSet<INavigatedAware> notified)
        {
            foreach (var target in GetNavigatedAware(page, notified))
                target.OnNavigatedTo(parameters);
        }

        private static IEnumerable<INavigatedAware> GetNavigatedAware(Page page, HashSet<INavigatedAware> notified)
        {
            if (page is INavigatedAware pageAware && notified.Add(pageAware))
                yield return pageAware;

            if (page?.BindingContext is INavigatedAware viewModelAware && notified.Add(viewModelAware))
                yield return viewModelAware;
        }

        /// <summary>
        /// Releases a page that left the application, and the pages it holds, from its view model.
        /// </summary>
        public static void DestroyPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyoutPage:
                    DestroyPage(flyoutPage.Flyout);
                    DestroyPage(flyoutPage.Detail);
                    break;
                case NavigationPage navigationPage:
                    foreach (var child in navigationPage.Navigation.NavigationStack)
                        DestroyPage(child);
                    break;
            }

            if (page != null)
                page.BindingContext = null;
        }
    }
}
