/*
 * Builds the popup's XAML, then passes its webView control to the binding context, but only if
 * that context is already a WebViewPageViewModel.
 */
using LMS.App.UI.ViewModels;
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewDialog : BasePopupPage
    {
        public WebViewDialog()
        {
            InitializeComponent();
            (BindingContext as WebViewPageViewModel)?.SetWebView(webView);
        }
    }
}
