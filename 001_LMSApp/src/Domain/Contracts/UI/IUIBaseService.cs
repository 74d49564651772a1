/*
 * Base UI contract: implementers receive a Prism INavigationService through a set-only property.
 */
using Prism.Navigation;

namespace LMS.App.Domain.Contracts.UI
{
    public interface IUIBaseService
    {
        INavigationService NavigationService { set; }
    }
}
