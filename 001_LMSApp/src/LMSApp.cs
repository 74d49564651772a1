/*
 * Abstract Prism application base that platform projects subclass, running shared startup work
 * before any page appears. OnInitialized registers push notifications, applies the device culture,
 * purges legacy database files and downloads, then migrates the current database, in that order.
 * Only after these steps does it publish the container through the static IoCContainer and await
 * media plugin setup. Subclasses can supply a platform URL, a fixed colour and an
 * InitializeAppCenter hook through virtual members, all empty by default.
 */
using System;
using System.IO;
using System.Linq;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Contracts.Infrastructure.Database.Migrations;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Infrastructure.Database;
using LMS.App.UI.I18N;
using Plugin.Media;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LMS.App
{
    public abstract class LMSApp : PrismApplication
    {
        private const string OLD_DATABASE_FILE_NAME = "lmsdb.db3";
        
        /// <summary>
        /// Static copy of the Prism container for code that cannot take injection. It is assigned
        /// only after the startup steps in OnInitialized, so code reading it during those steps
        /// sees its earlier value.
        /// </summary>
        public static IContainerProvider IoCContainer;

        public virtual string DEFAULT_PLATFORM_URL => String.Empty;

        public virtual string FIXED_COLOR => string.Empty;
        
        public LMSApp(IPlatformInitializer initializer = null) : base(initializer)
        {
            // This is a virtual call from the base constructor, so an override runs before the
            // derived class's constructor body.
            InitializeAppCenter();
        }
        
        protected virtual void InitializeAppCenter()
        {
        }

        protected override async void OnInitialized()
        {
            InitializePushNotifications();
            UpdateLanguage();
            ClearOldDatabaseFiles();
            MigrateDatabaseToLatestVersion();
            
            IoCContainer = Container;

            await CrossMedia.Current.Initialize();
        }

        public void InitializePushNotifications()
        {
            var pushNotificationService = Container.Resolve<IPushNotificationService>();
            pushNotificationService.Initialize();
        }

        public void UpdateLanguage()
        {
            var localizeService = DependencyService.Get<ILocalizeNativeService>();
            var appContext = Container.Resolve<IAppContext>();

            var currentCultureInfo = localizeService.GetCurrentCultureInfo();
            Expressions.Culture = currentCultureInfo;
            localizeService.SetLocale(currentCultureInfo);
            
            appContext.Culture = currentCultureInfo.Name;
        }
        
        private void ClearOldDatabaseFiles()
        {
            var filenameWithoutExtension = Path.GetFileNameWithoutExtension(OLD_DATABASE_FILE_NAME);
            // The pattern is the old name without extension plus "*", so it also matches companion
            // files that start with "lmsdb".
            var files = Directory.GetFiles(FileSystem.AppDataDirectory, filenameWithoutExtension + "*");

            if (files.Any())
            {
                foreach (var file in files)
                {
                    File.Delete(file);
                }

                // The download folder is cleared only when legacy database files were found. Later
                // launches skip it unless such files appear again.
                var downloadPath = Container.Resolve<IDownloadNativeService>().GetInternalDownloadDirectory();

                foreach (var file in Directory.GetFiles(downloadPath, "*", SearchOption.AllDirectories))
                {
                    File.Delete(file);
                }
            }
        }
        
        private void MigrateDatabaseToLatestVersion()
        {
            // Migrations run only on the first launch after an install or update. Other launches
            // return at once.
            if (!VersionTracking.IsFirstLaunchForCurrentVersion)
                return;

            var databaseFilePath = Container.Resolve<ISQLiteConnectionManager>().GetDatabaseFilePath();

            // Holds the same lock that SQLiteConnectionManager exposes, so other code that takes
            // this lock waits until migration ends.
            lock (SQLiteConnectionManager.ConnectionCollisionLock)
            {
                Container.Resolve<IDatabaseMigrator>().MigrateUp(databaseFilePath);            
            }
        }
    }
}
