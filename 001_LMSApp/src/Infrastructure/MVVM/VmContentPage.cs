/*
 * Page base that lets a ViewModel binding context decide how the back button is handled, falling
 * back to the default behaviour for any other binding context.
 */
using Xamarin.Forms;

namespace LMS.App.Infrastructure.MVVM
{
    public class VmContentPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            return (BindingContext as ViewModel)?.OnBackButtonPressed() ?? base.OnBackButtonPressed();
        }
    }
}
