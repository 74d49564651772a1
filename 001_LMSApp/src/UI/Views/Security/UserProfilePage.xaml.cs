/*
 * Code-behind for the user profile page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Security
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : BaseVMContentPage
    {
        public UserProfilePage()
        {
            InitializeComponent();
        }
    }
}
