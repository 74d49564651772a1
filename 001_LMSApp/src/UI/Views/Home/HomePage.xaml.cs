/*
 * Holds four code-behind classes that share one namespace: HomePage, IntroTourPage and
 * SplashScreenPage derive from BaseVMContentPage, and PlatformChangeDialog derives from
 * BasePopupPage. Each constructor only calls InitializeComponent to load its XAML, which is
 * compiled at build time. None of them adds fields, handlers or other behaviour.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseVMContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroTourPage : BaseVMContentPage
    {
        public IntroTourPage()
        {
            InitializeComponent();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatformChangeDialog : BasePopupPage
    {
        public PlatformChangeDialog()
        {
            InitializeComponent();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashScreenPage : BaseVMContentPage
    {
        public SplashScreenPage()
        {
            InitializeComponent();
        }
    }
}
