using LMS.App.Models;
using LMS.App.Services.Api;
using LMS.App.Services.Authentication;
using LMS.App.Services.Navigation;
using LMS.App.UI.PriviTec.Services.Authentication;
using LMS.App.UI.PriviTec.Services.Navigation;
using LMS.App.UI.PriviTec.Views.Login;
using LMS.App.UI.PriviTec.Views.Select_Course;
using LMS.App.UI.PriviTec.Views.Splash_Screen;
using LMS.App.ViewModels.Profile;
using LMS.App.Views.Details;
using LMS.App.Views.Home;
using LMS.ViewModels.App;
using Prism;
using Prism.Ioc;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.PriviTec
{
    public partial class App : LMSApp
    {
        /// <summary>
        /// Base URL of the learning platform this branded build talks to by default; the base class
        /// reads it through this override.
        /// </summary>
        public override string DEFAULT_PLATFORM_URL { get => "http://ead.platform.example"; }
        public override string FIXED_COLOR { get => "#537945"; }

        /// <summary>
        /// Parameterless constructor passes a null platform initializer to the base.
        /// </summary>
        public App() : this(null) { }

        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override void InitializeAppCenter()
        {
            base.InitializeAppCenter();
            Microsoft.AppCenter.AppCenter.Start("ios=<ios-app-secret>;android=<android-app-secret>",
                   typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
        }

        /// <summary>
        /// Async void: the awaited navigation runs after this returns, so failures there are not
        /// seen by the caller.
        /// </summary>
        protected async override void OnInitialized()
        {
            base.OnInitialized();
            InitializeComponent();
            // Leading slash resets the navigation stack, so the splash screen becomes its root.
            await NavigationService.NavigateAsync("/SplashScreenPage");
        }
    }
}
