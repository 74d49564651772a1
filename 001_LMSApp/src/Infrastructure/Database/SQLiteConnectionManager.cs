/*
 * Supplies one lazily opened SQLite connection to the app's database file, guarded by a lock
 * shared by all instances. Each read of Connection probes the cached connection and replaces it
 * when the probe fails with a generic SQLite error.
 */
using System.IO;
using Xamarin.Essentials;
using SQLite;
using LMS.App.Domain.Contracts.Infrastructure.Database;

namespace LMS.App.Infrastructure.Database
{
    public class SQLiteConnectionManager : ISQLiteConnectionManager
    {
        /// <summary>
        /// Because the lock is static, every manager instance serialises on it.
        /// </summary>
        public static object ConnectionCollisionLock = new object();
        private const string DATABASE_FILE_NAME = "lmsappdb.db3";
        private SQLiteConnection _connection;

        public SQLiteConnection Connection
        {
            get
            {
                lock (ConnectionCollisionLock)
                {
                    try
                    {
                        if (_connection == null)
                        {
                            var database = GetDatabaseFilePath();
                            // The flags omit Create, so the file must already exist, which
                            // GetDatabaseFilePath ensures; the last argument makes sqlite-net
                            // store DateTime values as ticks.
                            _connection = new SQLiteConnection(database, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true);
                        }
                        // Probes the connection: a SQLiteException whose result is Error leads to
                        // a reopen below, and any other result is rethrown.
                        _connection.CreateCommand(string.Empty);
                        return _connection;
                    }
                    catch (SQLiteException ex)
                    {
                        if (ex.Result != SQLite3.Result.Error) throw;
                        _connection = new SQLiteConnection(GetDatabaseFilePath(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true);
                        return _connection;
                    }
                }
            }
        }

        public string GetDatabaseFilePath()
        {
            // The database file lives in the platform's per-app data directory.
            var databaseFilePath = Path.Combine(FileSystem.AppDataDirectory, DATABASE_FILE_NAME);

            if (!File.Exists(databaseFilePath))
            {
                File.Create(databaseFilePath);
            }
            return databaseFilePath;
        }
    }
}
