/*
 * Contract that applies upward migrations to the database file at a given path.
 */
namespace LMS.App.Domain.Contracts.Infrastructure.Database.Migrations
{
    public interface IDatabaseMigrator
    {
        void MigrateUp(string dbFile);
    }
}
