/*
 * Code-behind for the image-view popup, derived from BasePopupPage; its constructor only loads the
 * XAML-compiled layout and adds no logic.
 */
using FFImageLoading.Forms;
using LMS.App.UI.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Helper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewDialog : BasePopupPage
    {
        public ImageViewDialog()
        {
            InitializeComponent();
        }
    }
}
