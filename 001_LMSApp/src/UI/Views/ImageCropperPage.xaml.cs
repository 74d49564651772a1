/*
 * Code-behind for the image cropper page, which builds its compiled XAML layout on construction.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageCropperPage : BaseVMContentPage
    {
        public ImageCropperPage()
        {
            InitializeComponent();
        }
    }
}
