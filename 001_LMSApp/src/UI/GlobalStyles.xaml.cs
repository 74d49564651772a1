/*
 * Shared resource dictionary whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalStyles : ResourceDictionary
    {
        public GlobalStyles()
        {
            InitializeComponent();
        }
    }
}
