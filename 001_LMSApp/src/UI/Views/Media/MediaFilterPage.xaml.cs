/*
 * Code-behind for the media filter page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Media
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaFilterPage : BaseVMContentPage
    {
        public MediaFilterPage()
        {
            InitializeComponent();
        }
    }
}
