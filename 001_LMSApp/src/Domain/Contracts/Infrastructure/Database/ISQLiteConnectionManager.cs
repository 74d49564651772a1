/*
 * Contract that exposes one SQLiteConnection and the database file path.
 */
using SQLite;

namespace LMS.App.Domain.Contracts.Infrastructure.Database
{
    public interface ISQLiteConnectionManager
    {
        SQLiteConnection Connection { get; }

        string GetDatabaseFilePath();
    }
}
