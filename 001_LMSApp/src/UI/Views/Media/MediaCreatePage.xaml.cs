/*
 * Code-behind for the media creation page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Media
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaCreatePage : BaseVMContentPage
    {
        public MediaCreatePage()
        {
            InitializeComponent();
        }
    }
}
