/*
 * Code-behind for a compiled XAML page built on BaseVMContentPage; its constructor just loads the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LMS.App.UI.Views.Base;

namespace LMS.App.UI.Views.Core.Platform
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlatformChangingPage : BaseVMContentPage
    {
       #region Constructor(s)

        public PlatformChangingPage()
		{
			InitializeComponent();
        }

        #endregion
    }
}
