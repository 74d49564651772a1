/*
 * Code-behind for the notification detail page, which builds its compiled XAML layout when
 * constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : BaseVMContentPage
    {
        public NotificationDetailPage()
        {
            InitializeComponent();
        }
    }
}
