/*
 * Code-behind for the compiled XAML settings page; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LMS.App.UI.Views.Base;

namespace LMS.App.UI.Views.Core
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : BaseVMContentPage
    {
		public SettingsPage()
		{
			InitializeComponent();
        }
    }
}
