/*
 * Code-behind for a compiled XAML page on BaseVMContentPage; its constructor only loads the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LMS.App.UI.Views.Base;

namespace LMS.App.UI.Views.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionUpdatePage : BaseVMContentPage
    {
        #region Constructor(s)

        public VersionUpdatePage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
