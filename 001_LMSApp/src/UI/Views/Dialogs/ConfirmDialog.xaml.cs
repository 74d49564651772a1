/*
 * Code-behind for a confirm popup: the constructor only loads its XAML-compiled layout, with no
 * other logic here.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmDialog : BasePopupPage
    {
        public ConfirmDialog()
        {
            InitializeComponent();
        }
    }
}
