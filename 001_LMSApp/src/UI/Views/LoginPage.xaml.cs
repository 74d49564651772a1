/*
 * Code-behind for the login page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseVMContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
