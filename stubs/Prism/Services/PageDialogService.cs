// Stands in for Prism.Forms' PageDialogService.
using System.Threading.Tasks;
using Prism.Navigation;

namespace Prism.Services
{
    /// <summary>
    /// Dialogs through Xamarin.Forms' own page dialogs.
    /// </summary>
    internal class PageDialogService : IPageDialogService
    {
        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            return PageUtilities.GetDisplayedPage().DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
        }
    }
}
