// Stands in for Prism.Forms' IPageDialogService.
using System.Threading.Tasks;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        /// <summary>
        /// Shows an action sheet on the current page and gives the text of the button pressed.
        /// </summary>
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }
}
