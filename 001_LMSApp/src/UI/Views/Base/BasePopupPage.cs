/*
 * Popup pages whose back-button and background-tap handling goes first to the bound view model
 * when there is one. Otherwise the default popup behaviour applies.
 */
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.ViewModels.Base;

using Rg.Plugins.Popup.Pages;

namespace LMS.App.UI.Views.Base
{
    public class BasePopupPage : PopupPage
    {

        #region Overridden methods
        // Invoked when the Hardware Back button is pressed.
        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as ViewModel;
            // If the view model returns false or is absent, the base handler still decides.
            return (vm?.OnBackButtonPressed() ?? false) || base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            var viewModel = BindingContext as BasePopupNonGenericViewModel;
            // A matching view model's answer is final; the base runs only when there is none.
            return viewModel?.OnBackgroundClicked() ?? base.OnBackgroundClicked();
        }

        #endregion
    }
}
