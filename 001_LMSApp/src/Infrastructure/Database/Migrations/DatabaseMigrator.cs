/*
 * Applies pending FluentMigrator schema migrations to a SQLite database file. MigrateUp builds a
 * private service container for that file, resolves the migration runner from a scope, and runs
 * each migration in this assembly that the database has not yet recorded.
 */
using FluentMigrator.Runner;
using LMS.App.Domain.Contracts.Infrastructure.Database.Migrations;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace LMS.App.Infrastructure.Database.Migrations
{
    public class DatabaseMigrator : IDatabaseMigrator
    {
        public void MigrateUp(string dbFile)
        {
            try
            {
                // The scope is disposed once migration ends, which releases the runner resolved
                // from it.
                using (var serviceScope = CreateServices(dbFile).CreateScope())
                {
                    var runner = serviceScope.ServiceProvider.GetRequiredService<IMigrationRunner>();

                    if (runner.HasMigrationsToApplyUp())
                    {
                        runner.MigrateUp();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private IServiceProvider CreateServices(string dbFile)
        {
            // The file path goes straight into the connection string, and migrations are found by
            // scanning this class's assembly, so new migration classes must live there.
            return new ServiceCollection()
                .AddFluentMigratorCore()
                 .ConfigureRunner(
                     rb => rb
                         .AddSQLite()
                         .WithGlobalConnectionString($"Data Source={dbFile}")
                         .ScanIn(typeof(DatabaseMigrator).Assembly).For.Migrations()
                 ).BuildServiceProvider(false);
        }
    }
}
