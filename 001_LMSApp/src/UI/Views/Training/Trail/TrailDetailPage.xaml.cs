/*
 * Code-behind for the trail detail page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training.Trail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrailDetailPage : BaseVMContentPage
    {
        public TrailDetailPage()
        {
            InitializeComponent();
        }
    }
}
