/*
 * Runs DatabaseMigrator twice on a fresh temporary SQLite file, then opens one sqlite-net
 * connection through a minimal ISQLiteConnectionManager and checks Repository<T> against the
 * migrated tables. The checks cover the seeded Wi-Fi setting and the insert, update, get, list and
 * delete of menu items. xUnit builds the class once per test, so each test gets its own file, and
 * Dispose closes the connection and deletes that file.
 */
using System;
using System.IO;
using System.Linq;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Entities.App;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Entities.Security;
using LMS.App.Domain.Enum.Core;
using LMS.App.Infrastructure.Database;
using LMS.App.Infrastructure.Database.Migrations;
using SQLite;
using Xunit;

namespace LMS.App.Tests.Infrastructure
{
    /// <summary>
    /// The migrations, then Repository on the migrated tables, in a temporary database file.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance means no two tests ever open the same database file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
        private readonly TestConnectionManager _connectionManager;

        public DatabaseTests()
        {
            // What the phone's head does at start: the migration runs before any sqlite-net
            // connection exists.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());

            new DatabaseMigrator().MigrateUp(_file);
            // The second run on an already migrated file must not throw, and the Single in the
            // setting test fails if it seeded the setting row again.
            new DatabaseMigrator().MigrateUp(_file);
            // The connection is opened only after both migrations and is handed to every
            // Repository the tests build, through the manager.
            _connectionManager = new TestConnectionManager(_file);
        }

        public void Dispose()
        {
            // The connection is closed first so the file is not deleted while the connection still
            // holds it.
            _connectionManager.Connection.Close();
            File.Delete(_file);
        }

        [Fact]
        public void MigrationsSeedTheWifiSetting()
        {
            // Single fails on zero rows or on more than one, so the migrations must have seeded
            // exactly one setting.
            var setting = new Repository<Setting>(_connectionManager).List().Single();

            Assert.Equal(SettingIdentifier.DownloadOnlyUsingWifi, setting.Identifier);
            Assert.Equal(SettingType.Boolean, setting.Type);
            Assert.True(Convert.ToBoolean(setting.Value));
        }

        [Fact]
        public void InsertReturnsTheStoredValueThenUpdateAndDeleteChangeItsRow()
        {
            var platforms = new Repository<Platform>(_connectionManager);
            var platform = platforms.SaveOrUpdate(new Platform { Name = "P", Alias = "a", Passport = "p", Url = "u", UrlLmsNet = "n", UrlApiLmsNet = "api", LogoUrl = "l", MainColor = "#000000", SecondaryColor = "#ffffff" });
            // The user and the menu items refer to the platform's Id, so the platform is saved
            // first and the Id returned by SaveOrUpdate is used.
            var user = new Repository<User>(_connectionManager).SaveOrUpdate(new User { PlatformId = platform.Id, Name = "", Avatar = "", Login = "l", Password = "p" });
            var menuItems = new Repository<MenuItem>(_connectionManager);

            var first = menuItems.SaveOrUpdate(new MenuItem { PlatformId = platform.Id, UserId = user.Id, Text = "Home", Identifier = "Home", Url = "u", Icon = "fa-home", IsSelected = true });
            var second = menuItems.SaveOrUpdate(new MenuItem { PlatformId = platform.Id, UserId = user.Id, Text = "Media", Identifier = "MidiaDigital", Url = "u", Icon = "fa-play-circle" });

            // SaveOrUpdate gives back the entity with the Id the table assigned, and each insert
            // gets a distinct one.
            Assert.True(first.Id > 0);
            Assert.True(first.IsSelected);
            Assert.NotEqual(first.Id, second.Id);

            first.Text = "Start";
            // SaveOrUpdate on an entity that already has an Id changes its row rather than adding
            // one, as the Get below and the final list show.
            menuItems.SaveOrUpdate(first);
            Assert.Equal("Start", menuItems.Get(first.Id).Text);

            menuItems.Delete(first);
            // Only the second row remains after the delete, which also shows that the earlier
            // update did not insert a new row.
            Assert.Equal(new[] { second.Id }, menuItems.List().ToList().Select(x => x.Id));
        }

        private class TestConnectionManager : ISQLiteConnectionManager
        {
            private readonly string _file;

            public TestConnectionManager(string file)
            {
                _file = file;
                // FullMutex serialises use of this connection across threads, and the last
                // argument makes sqlite-net store DateTime values as ticks.
                Connection = new SQLiteConnection(file, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true);
            }

            public SQLiteConnection Connection { get; }

            public string GetDatabaseFilePath() => _file;
        }
    }
}
