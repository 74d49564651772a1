/*
 * Specializes the shared LMSApp base for one branded build: it supplies a default platform URL and
 * a fixed color, starts App Center analytics and crash reporting, maps services, remote services
 * and pages in the Prism container, and opens the splash screen. Prism runs RegisterTypes while
 * building the container and only then calls OnInitialized, so the pages and view models resolved
 * during navigation depend on the mappings made here. Navigation uses the page type names as keys,
 * so the string in OnInitialized must match a registration in RegisterTypes.
 */
using LMS.App.Application.App;
using LMS.App.Application.Core;
using LMS.App.Application.Helper;
using LMS.App.Application.Media;
using LMS.App.Application.Notification;
using LMS.App.Application.Security;
using LMS.App.DistributedServices.Client.Services.Configuration;
using LMS.App.DistributedServices.Client.Services.Core;
using LMS.App.DistributedServices.Client.Services.External;
using LMS.App.DistributedServices.Client.Services.Media;
using LMS.App.DistributedServices.Client.Services.Notification;
using LMS.App.DistributedServices.Client.Services.Security;
using LMS.App.DistributedServices.Client.Services.Training;
using LMS.App.DistributedServices.Client.Services.Training.Course;
using LMS.App.DistributedServices.Client.Services.Training.Trail;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Helper;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.DistributedServices.External;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.DistributedServices.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Contracts.DistributedServices.Training;
using LMS.App.Domain.Contracts.DistributedServices.Training.Course;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Contracts.Infrastructure.Database.Migrations;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Infrastructure.Database;
using LMS.App.Infrastructure.Database.Migrations;
using LMS.App.UI.Services;
using LMS.App.UI.ViewModels;
using LMS.App.UI.ViewModels.Dialogs;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Core;
using LMS.App.UI.Views.Core.Platform;
using LMS.App.UI.Views.Dialogs;
using LMS.App.UI.Views.Helper;
using LMS.App.UI.Views.Home;
using LMS.App.UI.Views.Media;
using LMS.App.UI.Views.Notification;
using LMS.App.UI.Views.Security;
using LMS.App.UI.Views.Training;
using LMS.App.UI.Views.Training.Course;
using LMS.App.UI.Views.Training.Trail;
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
        /// The environment variable is read on every get, so changing it at run time changes the
        /// result. The ?? only catches a missing variable (null); a variable that is set but empty
        /// is returned unchanged rather than replaced by the built-in address.
        /// </summary>
        public override string DEFAULT_PLATFORM_URL { get => Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") ?? "http://ead.platform.example"; }
        /// <summary>
        /// A fixed hex color string handed to the base class in place of whatever it would
        /// otherwise use.
        /// </summary>
        public override string FIXED_COLOR { get => "#537945"; }

        /// <summary>
        /// Passes a null initializer to the base, so no platform-specific registrations are added
        /// on this path; platform projects that have their own types use the other constructor.
        /// </summary>
        public App() : this(null) { }

        /// <summary>
        /// All setup is left to the base class and to the overrides below, which Prism calls during
        /// its initialization.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// Runs the base setup first, then starts App Center for this build.
        /// </summary>
        protected override void InitializeAppCenter()
        {
            base.InitializeAppCenter();
            // The keyed string carries one app key per platform, and App Center picks the one for
            // the running OS; only the Analytics and Crashes modules are started, so other App
            // Center features stay off.
            Microsoft.AppCenter.AppCenter.Start("ios=<ios-app-secret>;android=<android-app-secret>",
                   typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
        }

        /// <summary>
        /// Called once by Prism before OnInitialized. RegisterSingleton shares one instance for the
        /// life of the container, while Register creates a new instance on each resolve, so state
        /// kept in a transient service is not seen by other consumers.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singleton so that every consumer reads and writes the same app context.
            containerRegistry.RegisterSingleton<IAppContext, LMS.App.Infrastructure.Context.AppContext>();
            // One shared connection manager, so database access goes through a single owner rather
            // than a new manager per repository.
            containerRegistry.RegisterSingleton<ISQLiteConnectionManager, SQLiteConnectionManager>();
            containerRegistry.RegisterSingleton<IConnectivityService, ConnectivityService>();
            containerRegistry.RegisterSingleton<IDownloadService, DownloadService>();
            containerRegistry.RegisterSingleton<IAuthenticationService, AuthenticationService>();
            containerRegistry.RegisterSingleton<IPlatformService, PlatformService>();
            containerRegistry.RegisterSingleton<IMediaService, MediaService>();
            containerRegistry.RegisterSingleton<IVersionService, VersionService>();
            containerRegistry.RegisterSingleton<IMessageService, MessageService>();
            // Singleton: its navigation service is set by the view models through a setter.
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<INotificationSentService, NotificationSentService>();
            containerRegistry.RegisterSingleton<IPlatformColorsService, PlatformColorsService>();
            // Open generic mapping: resolving IRepository<T> for any T yields Repository<T>, so
            // entity types need no registration of their own.
            containerRegistry.Register(typeof(IRepository<>), typeof(Repository<>));
            // Transient, so each consumer gets its own migrator.
            containerRegistry.Register<IDatabaseMigrator, DatabaseMigrator>();
            containerRegistry.Register<ISettingService, SettingService>();
            containerRegistry.Register<ITourService, TourService>();
            containerRegistry.Register<IMenuItemService, MenuItemService>();
            containerRegistry.Register<IUrlService, UrlService>();
            containerRegistry.Register<IUserService, UserService>();

            // Remote services are all transient: each resolve builds a fresh client, and none of
            // them keep state between consumers.
            containerRegistry.Register<IConfigurationRemoteService, ConfigurationRemoteService>();
            containerRegistry.Register<IAuthRemoteService, AuthRemoteService>();
            containerRegistry.Register<ICategoryRemoteService, CategoryRemoteService>();
            containerRegistry.Register<IContextRemoteService, ContextRemoteService>();
            containerRegistry.Register<IPlatformRemoteService, PlatformRemoteService>();
            containerRegistry.Register<ISegmentRemoteService, SegmentRemoteService>();
            containerRegistry.Register<IUserRemoteService, UserRemoteService>();
            containerRegistry.Register<IVimeoRemoteService, VimeoRemoteService>();
            containerRegistry.Register<IMediaAccessTokenRemoteService, MediaAccessTokenRemoteService>();
            containerRegistry.Register<IMediaCommentRemoteService, MediaCommentRemoteService>();
            containerRegistry.Register<IMediaRemoteService, MediaRemoteService>();
            containerRegistry.Register<IMediaTypeRemoteService, MediaTypeRemoteService>();
            containerRegistry.Register<IPlaybackStatsRemoteService, PlaybackStatsRemoteService>();
            containerRegistry.Register<INotificationSentRemoteService, NotificationSentRemoteService>();
            containerRegistry.Register<IPermissionRemoteService, PermissionRemoteService>();
            containerRegistry.Register<ITermsOfUseRemoteService, TermsOfUseRemoteService>();
            containerRegistry.Register<IUserPasswordRemoteService, UserPasswordRemoteService>();
            containerRegistry.Register<IUserTokenRemoteService, UserTokenRemoteService>();
            containerRegistry.Register<IClassRemoteService, ClassRemoteService>();
            containerRegistry.Register<ITrainingRemoteService, TrainingRemoteService>();
            containerRegistry.Register<ITrainingCategoryRemoteService, TrainingCategoryRemoteService>();
            containerRegistry.Register<ITrainingCourseInscriptionRemoteService, TrainingCourseInscriptionRemoteService>();
            containerRegistry.Register<ITrainingCourseRemoteService, TrainingCourseRemoteService>();
            containerRegistry.Register<ITrainingTrailInscriptionRemoteService, TrainingTrailInscriptionRemoteService>();
            containerRegistry.Register<ITrainingTrailRemoteService, TrainingTrailRemoteService>();
            containerRegistry.Register<ITrainingTrailItemRemoteService, TrainingTrailItemRemoteService>();

            // Popups go onto the popup stack instead of the navigation stack.
            containerRegistry.RegisterPopupNavigationService();

            // Pages are navigated by their type names.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Pages registered with an explicit view model use that pairing; those registered with
            // the page alone fall back to Prism's naming convention to find their view model.
            containerRegistry.RegisterForNavigation<SplashScreenPage, SplashScreenPageViewModel>();
            containerRegistry.RegisterForNavigation<IntroTourPage>();
            containerRegistry.RegisterForNavigation<HomePage>();
            containerRegistry.RegisterForNavigation<PlatformPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            // Fully qualified to pick this project's page over the Xamarin.Forms type of the same
            // name, and it is registered under the simple name MasterDetailPage.
            containerRegistry.RegisterForNavigation<LMS.App.UI.Views.MasterDetailPage>();
            containerRegistry.RegisterForNavigation<WebViewPage>();
            // The dialog reuses the web view page's view model rather than one named after the
            // dialog.
            containerRegistry.RegisterForNavigation<WebViewDialog, WebViewPageViewModel>();
            containerRegistry.RegisterForNavigation<ImageCropperPage>();
            containerRegistry.RegisterForNavigation<VersionUpdatePage>();
            containerRegistry.RegisterForNavigation<SettingsPage>();
            containerRegistry.RegisterForNavigation<DownloadManagerPage>();
            containerRegistry.RegisterForNavigation<QRCodeScannerPage>();
            containerRegistry.RegisterForNavigation<PlatformChangingPage>();
            // The alert dialog shares the confirm dialog's view model, so both take the same
            // navigation parameters.
            containerRegistry.RegisterForNavigation<AlertDialog, ConfirmDialogViewModel>();
            containerRegistry.RegisterForNavigation<ConfirmDialog>();
            containerRegistry.RegisterForNavigation<PromptDialog>();
            // The multi-line prompt shares the single-line prompt's view model.
            containerRegistry.RegisterForNavigation<PromptAreaDialog, PromptDialogViewModel>();
            containerRegistry.RegisterForNavigation<ConnectionChangeDialog>();
            containerRegistry.RegisterForNavigation<ImageViewDialog>();
            containerRegistry.RegisterForNavigation<PlatformChangeDialog>();
            containerRegistry.RegisterForNavigation<MediaPage>();
            containerRegistry.RegisterForNavigation<MediaCategoryPage>();
            containerRegistry.RegisterForNavigation<MediaFilterPage>();
            containerRegistry.RegisterForNavigation<MediaCreatePage>();
            containerRegistry.RegisterForNavigation<MediaViewPage>();
            containerRegistry.RegisterForNavigation<MediaViewVideoTourDialog>();
            containerRegistry.RegisterForNavigation<NotificationPage>();
            containerRegistry.RegisterForNavigation<NotificationDetailPage>();
            containerRegistry.RegisterForNavigation<TermsOfUseDialog>();
            containerRegistry.RegisterForNavigation<UserProfilePage>();
            containerRegistry.RegisterForNavigation<UserProfileChangePhotoDialog>();
            containerRegistry.RegisterForNavigation<TrainingPage>();
            containerRegistry.RegisterForNavigation<TrainingFilterPage>();
            containerRegistry.RegisterForNavigation<TrainingFilterCategoryPage>();
            containerRegistry.RegisterForNavigation<TrainingPrerequisitesPage>();
            containerRegistry.RegisterForNavigation<CourseDetailPage>();
            containerRegistry.RegisterForNavigation<TrailDetailPage>();
            containerRegistry.RegisterForNavigation<TrailDetailDialog>();
            containerRegistry.RegisterForNavigation<TrailItemPage>();
            containerRegistry.RegisterForNavigation<TrainingTrailItemInformalPage>();
        }

        /// <summary>
        /// async void because it overrides a void base method; the await lets the UI thread
        /// continue while navigation runs.
        /// </summary>
        protected async override void OnInitialized()
        {
            // Base initialization runs first, before the XAML resources are loaded.
            base.OnInitialized();
            // Loads App.xaml so that its resources exist before any page is created; pages that
            // look up app resources would not find them if this ran after navigation.
            InitializeComponent();
            // The leading slash makes this an absolute navigation, which replaces the main page
            // instead of pushing onto a stack; the name must match the SplashScreenPage
            // registration above.
            await NavigationService.NavigateAsync("/SplashScreenPage");
        }
    }
}
