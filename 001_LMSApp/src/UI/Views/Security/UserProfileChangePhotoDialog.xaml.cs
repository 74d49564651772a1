/*
 * Popup code-behind for changing the profile photo, which builds its compiled XAML layout when
 * constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Security
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileChangePhotoDialog : BasePopupPage
    {
        public UserProfileChangePhotoDialog()
        {
            InitializeComponent();
        }
    }
}
