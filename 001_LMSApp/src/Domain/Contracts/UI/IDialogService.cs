/*
 * Contract for user dialogs and toasts; the navigation service is injected through IUIBaseService.
 * Alert and confirm return a DialogResult of object, and the two prompts return a DialogResult of
 * string. Button labels default to empty.
 */
using System.Threading.Tasks;
using LMS.App.Domain.Entities.UI;
using Prism.Navigation;
using Xamarin.Forms;

namespace LMS.App.Domain.Contracts.UI
{
    public interface IDialogService : IUIBaseService
    {
        Task<DialogResult<object>> AlertAsync(
            string title,
            string text,
            string confirmButton = "");

        Task<DialogResult<object>> ConfirmAsync(
            string title,
            string text,
            string cancelButton = "",
            string confirmButton = "");

        /// <summary>
        /// minInputChars defaults to 0 and keyboard to null; the area prompt has neither option.
        /// </summary>
        Task<DialogResult<string>> PromptAsync(
            string title,
            string text,
            string placeholder,
            string cancelButton = "",
            string confirmButton = "",
            int minInputChars = 0,
            Keyboard keyboard = null);

		Task<DialogResult<string>> PromptAreaAsync(
            string title,
            string text,
            string placeholder,
            string cancelButton = "",
            string confirmButton = "");

        void LongToast(string message);

        void ShortToast(string message);
    }
}
