/*
 * Resets the app's root navigation. Both reset paths first close any open popups, then build a
 * stack of page types that begins with the master-detail page and a NavigationPage, replace the
 * whole navigation stack with it, and finally may push a terms-of-use dialog. The default stack
 * ends with a web view when online and the home page when offline. For the Atena skin without menu
 * conversions, the main-page path also passes an integration-routes URL as a parameter.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Entities;
using LMS.App.Domain.Enum.Core;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Home;
using LMS.App.UI.Views.Security;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.Extensions
{
    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// Clear stack with popup and navigate to main page
        /// </summary>
        public static async Task ClearStackAndNavigateToMainPageAsync(
            this INavigationService navigationService, 
            Lazy<IConnectivityService> connectivityService, 
            Lazy<IAppContext> appContext)
        {
            // Popups are cleared before the stack is rebuilt, so the popup stack is empty when the
            // new pages are shown.
            await navigationService.ClearPopupStackAsync();

            var mainPageStack = BuildMainPageStack(connectivityService, appContext);
            // Empty unless online with the Atena skin and no menu conversions; then it holds only
            // a "url" entry.
            var mainPageTarget = BuildMainPageParameters(connectivityService, appContext);

            await navigationService.ClearStackAndNavigateAsync(mainPageStack, mainPageTarget);

            // Runs after the stack reset, so the dialog is pushed on top of the new pages.
            await navigationService.TryOpenTermsOfUseModalAsync(appContext);
        }

        /// <summary>
        /// Clear stack with popup and navigate to the given pages
        /// </summary>
        public static async Task ClearStackAndNavigateAsync(
            this INavigationService navigationService, 
            Lazy<IConnectivityService> connectivityService, 
            Lazy<IAppContext> appContext, 
            Type[] pages, 
            NavigationParameters parameters = null)
        {
            await navigationService.ClearPopupStackAsync();

            // The caller's pages replace the default final page but still follow the master-detail
            // and NavigationPage entries.
            var mainPageStack = BuildMainPageStack(connectivityService, appContext, pages);

            await navigationService.ClearStackAndNavigateAsync(mainPageStack, parameters);

            await navigationService.TryOpenTermsOfUseModalAsync(appContext);
        }

        public static async Task TryOpenTermsOfUseModalAsync(this INavigationService navigationService, Lazy<IAppContext> appContext)
        {
            // Atena without menu conversions never shows the dialog; that case matches the one
            // that loads the integration-routes URL.
            var isAtena = appContext.Value.Skin == LMSSkin.Atena;
            var isWithoutRoutes = appContext.Value.MenuConversions == null;

            if (isAtena && isWithoutRoutes)
                return;

            // A null acceptance state shows nothing; only an explicit false opens the dialog.
            if (!appContext.Value.TermOfUseIsAccepted.HasValue)
                return;

            if (!appContext.Value.TermOfUseIsAccepted.Value)
                await navigationService.NavigateAsync<TermsOfUseDialog>();
        }

        public static Type[] BuildMainPageStack(
            Lazy<IConnectivityService> connectivityService,
            Lazy<IAppContext> appContext,
            Type[] pages = null)
        {
            // For example, with no pages and a connection this yields MasterDetailPage,
            // NavigationPage, WebViewPage.
            var mainPageStack = new[] { typeof(LMS.App.UI.Views.MasterDetailPage), typeof(NavigationPage) }.ToList();

            // An empty array is treated like null and falls back to the connectivity-based default
            // page.
            if (pages != null && pages.Any())
                mainPageStack = mainPageStack.Concat(pages).ToList();
            else if (connectivityService.Value.IsConnected())
                mainPageStack.Add(typeof(WebViewPage));
            else
                mainPageStack.Add(typeof(HomePage));

            return mainPageStack.ToArray();
        }

        public static NavigationParameters BuildMainPageParameters(
            Lazy<IConnectivityService> connectivityService,
            Lazy<IAppContext> appContext)
        {
            var mainPageTarget = new NavigationParameters();

            var isAtena = appContext.Value.Skin == LMSSkin.Atena;
            var isWithoutRoutes = appContext.Value.MenuConversions == null;
            if (connectivityService.Value.IsConnected() && isAtena && isWithoutRoutes)
            {
                var url = appContext.Value.Platform.Url;

                // A slash is added only when the base URL lacks one, so "base" and "base/" both
                // give "base/skin/atena/app-integration-routes".
                var urlIntegrationRoutes = new StringBuilder(url)
                    .Append((url.EndsWith("/") ? "" : "/"))
                    .Append("skin/atena/app-integration-routes")
                    .ToString();

                mainPageTarget.Add("url", urlIntegrationRoutes);
            }

            return mainPageTarget;
        }
    }
}
