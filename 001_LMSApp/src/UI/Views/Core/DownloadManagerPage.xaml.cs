/*
 * Code-behind for the download manager page: its constructor only loads the XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadManagerPage : Base.BaseVMContentPage
    {
        public DownloadManagerPage()
        {
            InitializeComponent();
        }
    }
}
