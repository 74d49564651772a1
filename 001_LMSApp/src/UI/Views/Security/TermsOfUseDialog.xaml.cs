/*
 * Popup code-behind for the terms-of-use dialog, which builds its compiled XAML layout when
 * constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Security
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUseDialog : BasePopupPage
    {
        public TermsOfUseDialog()
        {
            InitializeComponent();
        }
    }
}
