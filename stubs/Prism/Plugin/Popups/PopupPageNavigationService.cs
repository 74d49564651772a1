// Stands in for Prism.Plugin.Popups' PopupPageNavigationService.
using System;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    /// <summary>
    /// Page navigation that puts popup pages on the popup stack; going back closes the top popup
    /// before anything else.
    /// </summary>
    internal class PopupPageNavigationService : PageNavigationService
    {
        public PopupPageNavigationService(IContainerExtension container)
            : base(container)
        {
        }

        public override async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            if (popupStack.Count == 0)
                return await base.GoBackAsync(parameters);

            try
            {
                var popupPage = popupStack[popupStack.Count - 1];
                var navigationParameters = CreateParameters(null, parameters);

                await PopupNavigation.Instance.PopAsync();

                popupStack = PopupNavigation.Instance.PopupStack;
                var previousPage = popupStack.Count > 0 ? popupStack[popupStack.Count - 1] : PageUtilities.GetDisplayedPage();

                PageUtilities.OnNavigatedFrom(popupPage, navigationParameters);
                PageUtilities.OnNavigatedTo(previousPage, navigationParameters);
                PageUtilities.DestroyPage(popupPage);

                return new NavigationResult { Success = true };
            }
            catch (Exception exception)
            {
                return Failed(exception);
            }
        }

        /// <summary>
        /// The top popup when there is one.
        /// </summary>
        protected override Page GetCurrentPage()
        {
            var popupStack = PopupNavigation.Instance.PopupStack;

            return popupStack.Count > 0 ? popupStack[popupStack.Count - 1] : base.GetCurrentPage();
        }

        protected override bool IsPopupPage(Page page)
        {
            return page is PopupPage;
        }

        protected override Task PushPopupAsync(Page page, bool animated)
        {
            return PopupNavigation.Instance.PushAsync((PopupPage)page, animated);
        }
    }
}
