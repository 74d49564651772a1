/*
 * Code-behind that builds the master-detail layout declared in its XAML.
 */
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views
{
    public partial class MasterDetailPage
    {
        public MasterDetailPage()
        {
            InitializeComponent();
        }
    }
}
