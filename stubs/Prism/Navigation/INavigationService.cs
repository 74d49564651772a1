// Stands in for Prism.Forms' INavigationService.
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigation bound to one page (the page whose view model received it), or to none for the
    /// application's own service.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Goes back from the top popup, else from the navigation stack, else from the modal stack.
        /// </summary>
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        /// <summary>
        /// Navigates to a "/"-separated list of registered page names, each with an optional
        /// "?query". A leading "/" replaces the application's main page; otherwise the pages are
        /// pushed from the current page.
        /// </summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }
}
