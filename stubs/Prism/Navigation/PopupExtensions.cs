// Stands in for Prism.Plugin.Popups' navigation extensions.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;

namespace Prism.Navigation
{
    public static class PopupExtensions
    {
        /// <summary>
        /// Goes back until the popup stack is empty.
        /// </summary>
        public static async Task<INavigationResult> ClearPopupStackAsync(this INavigationService navigationService, INavigationParameters parameters = null)
        {
            INavigationResult result = new NavigationResult { Success = true };

            while (PopupNavigation.Instance.PopupStack.Count > 0 && result.Success)
                result = await navigationService.GoBackAsync(parameters);

            return result;
        }
    }
}
