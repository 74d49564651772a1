/*
 * Shows modal dialogs by navigating to a dialog page and waiting for that page to report a result,
 * and shows toasts through a native service. Each dialog method creates a TaskCompletionSource and
 * passes it, along with the texts, as the "completionTask" navigation parameter. It then navigates
 * to the matching dialog view and returns whatever the view later sets on that source.
 * NavigationService has only a setter and must be assigned before any dialog call, which
 * BaseViewModel.InitializeUIServices does on navigation. The toast service is resolved lazily on
 * the first toast.
 */
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.UI;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Views.Dialogs;
using Prism.Navigation;
using Xamarin.Forms;

namespace LMS.App.UI.Services
{
    public class DialogService : IDialogService, IUIBaseService
    {
        /// <summary>
        /// Whichever navigation service was assigned last is the one all dialogs navigate with.
        /// </summary>
        protected INavigationService _navigationService;
        protected System.Lazy<IToastNativeService> _toastNativeService;

        /// <summary>
        /// Write-only; there is no getter, so callers can replace the navigation service but cannot
        /// read it back.
        /// </summary>
        public INavigationService NavigationService { set => _navigationService = value; }

        public DialogService(System.Lazy<IToastNativeService> toastNativeService)
        {
            _toastNativeService = toastNativeService;
        }

        public async Task<DialogResult<object>> AlertAsync(string title, string text, string confirmButton = "")
        {
            // The caller resumes only when the dialog view sets a result on this source; if the
            // view never completes it, the returned task never finishes.
            var completionTask = new TaskCompletionSource<DialogResult<object>>();

            var parameters = new NavigationParameters
            {
                { "title", title },
                { "text", text },
                { "confirmButton", confirmButton },
                { "completionTask", completionTask }
            };

            // Navigation finishing only means the dialog is on screen, so the method waits on the
            // completion source next to learn what the user chose.
            await _navigationService.NavigateAsync<AlertDialog>(parameters);

            return await completionTask.Task;
        }

        public async Task<DialogResult<object>> ConfirmAsync(string title, string text, string cancelButton = "", string confirmButton = "")
        {
            var completionTask = new TaskCompletionSource<DialogResult<object>>();

            var parameters = new NavigationParameters
            {
                { "title", title },
                { "text", text },
                { "cancelButton", cancelButton },
                { "confirmButton", confirmButton },
                { "completionTask", completionTask }
            };

            await _navigationService.NavigateAsync<ConfirmDialog>(parameters);

            return await completionTask.Task;
        }

        /// <summary>
        /// minInputChars and keyboard go to the dialog unchanged, so a null keyboard reaches the
        /// view as null.
        /// </summary>
        public async Task<DialogResult<string>> PromptAsync(string title, string text, string placeholder, string cancelButton = "", string confirmButton = "", int minInputChars = 0, Keyboard keyboard = null)
        {
            var completionTask = new TaskCompletionSource<DialogResult<string>>();

            var parameters = new NavigationParameters
            {
                { "title", title },
                { "text", text },
                { "placeholder", placeholder },
                { "cancelButton", cancelButton },
                { "confirmButton", confirmButton },
                { "minInputChars", minInputChars },
                { "keyboard", keyboard },
                { "completionTask", completionTask }
            };

            await _navigationService.NavigateAsync<PromptDialog>(parameters);

            return await completionTask.Task;
        }

        public async Task<DialogResult<string>> PromptAreaAsync(string title, string text, string placeholder, string cancelButton = "", string confirmButton = "")
        {
            var completionTask = new TaskCompletionSource<DialogResult<string>>();

            var parameters = new NavigationParameters
            {
                { "title", title },
                { "text", text },
                { "placeholder", placeholder },
                { "cancelButton", cancelButton },
                { "confirmButton", confirmButton },
                { "completionTask", completionTask }
            };

            await _navigationService.NavigateAsync<PromptAreaDialog>(parameters);

            return await completionTask.Task;
        }

        public void LongToast(string message)
        {
            // Reading Value builds the native toast service the first time any toast is shown.
            _toastNativeService.Value.LongAlert(message);
        }

        public void ShortToast(string message)
        {
            _toastNativeService.Value.ShortAlert(message);
        }
    }
}
