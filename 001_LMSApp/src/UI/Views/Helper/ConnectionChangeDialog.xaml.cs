/*
 * Code-behind for the connection-change popup, derived from BasePopupPage; its constructor does
 * nothing beyond loading the XAML-compiled layout.
 */
using LMS.App.UI.Views.Base;
using LMS.App.UI.Views.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Helper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionChangeDialog : BasePopupPage
    {
        public ConnectionChangeDialog()
        {
            InitializeComponent();
        }
    }
}
