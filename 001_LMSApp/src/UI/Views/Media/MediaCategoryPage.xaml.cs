/*
 * Code-behind for the media category page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Media
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaCategoryPage : BaseVMContentPage
    {
        public MediaCategoryPage()
        {
            InitializeComponent();
        }
    }
}
