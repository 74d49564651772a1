/*
 * Typed wrappers over Prism's string-based navigation. Each generic overload puts its page type
 * arguments, in order, into an array, and BuildUrl joins their class names into a relative
 * navigation path. The ClearStack variants prefix that path with a slash, which Prism treats as an
 * absolute path that replaces the whole navigation stack. A path resolves only if each page is
 * registered under its plain class name.
 */
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LMS.App.Infrastructure.MVVM
{
    public static class NavigationServiceExtensions
    {
        #region NavigateAsync<T>

        /// <summary>
        /// Example: pageTypes { PageA, PageB } navigates to "PageA/PageB", pushing both pages in
        /// one call.
        /// </summary>
        public static Task NavigateAsync(this INavigationService thiz, Type[] pageTypes, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => thiz.NavigateAsync(BuildUrl(pageTypes), parameters, useModalNavigation, animated);

        /// <summary>
        /// The type parameters supply only names; the Page constraints keep non-page types out at
        /// compile time.
        /// </summary>
        public static Task NavigateAsync<T>(this INavigationService thiz, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            where T : Page
            => thiz.NavigateAsync(new Type[] { typeof(T) }, parameters, useModalNavigation, animated);

        /// <summary>
        /// The overloads for two to four pages build deeper paths, and each maps onto the Type[]
        /// overload, so all of them share BuildUrl.
        /// </summary>
        public static Task NavigateAsync<T1, T2>(this INavigationService thiz, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            => thiz.NavigateAsync(new Type[] { typeof(T1), typeof(T2) }, parameters, useModalNavigation, animated);

        public static Task NavigateAsync<T1, T2, T3>(this INavigationService thiz, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            where T3 : Page
            => thiz.NavigateAsync(new Type[] { typeof(T1), typeof(T2), typeof(T3) }, parameters, useModalNavigation, animated);

        public static Task NavigateAsync<T1, T2, T3, T4>(this INavigationService thiz, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            where T3 : Page
            where T4 : Page
            => thiz.NavigateAsync(new Type[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }, parameters, useModalNavigation, animated);

        #endregion NavigateAsync<T>

        #region ClearStackAndNavigateAsync<T>

        /// <summary>
        /// Modal navigation is always passed as null here, which leaves the choice to Prism.
        /// Example: a single PageA gives "/PageA".
        /// </summary>
        public static Task ClearStackAndNavigateAsync(this INavigationService thiz, Type[] pageTypes, NavigationParameters parameters = null, bool animated = true)
            => thiz.NavigateAsync("/" + BuildUrl(pageTypes), parameters, null, animated);

        /// <summary>
        /// Passes the parameters and the animation flag through unchanged to the Type[] overload.
        /// </summary>
        public static Task ClearStackAndNavigateAsync<T>(this INavigationService thiz, NavigationParameters parameters = null, bool animated = true)
            where T : Page
            => thiz.ClearStackAndNavigateAsync(new Type[] { typeof(T) }, parameters, animated);

        public static Task ClearStackAndNavigateAsync<T1, T2>(this INavigationService thiz, NavigationParameters parameters = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            => thiz.ClearStackAndNavigateAsync(new Type[] { typeof(T1), typeof(T2) }, parameters, animated);

        public static Task ClearStackAndNavigateAsync<T1, T2, T3>(this INavigationService thiz, NavigationParameters parameters = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            where T3 : Page
            => thiz.ClearStackAndNavigateAsync(new Type[] { typeof(T1), typeof(T2), typeof(T3) }, parameters, animated);

        public static Task ClearStackAndNavigateAsync<T1, T2, T3, T4>(this INavigationService thiz, NavigationParameters parameters = null, bool animated = true)
            where T1 : Page
            where T2 : Page
            where T3 : Page
            where T4 : Page
            => thiz.ClearStackAndNavigateAsync(new Type[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }, parameters, animated);

        #endregion ClearStackAndNavigateAsync<T>

        #region Private

        /// <summary>
        /// Each segment is the type's short name without its namespace, in array order.
        /// </summary>
        private static string BuildUrl(Type[] pageTypes)
        {
            return string.Join("/", pageTypes.Select(t => $"{t.Name}"));
        }

        #endregion Private
    }
}
