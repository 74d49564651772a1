/*
 * Popup code-behind for trail details, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training.Trail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrailDetailDialog : BasePopupPage
    {
        public TrailDetailDialog()
        {
            InitializeComponent();
        }
    }
}
