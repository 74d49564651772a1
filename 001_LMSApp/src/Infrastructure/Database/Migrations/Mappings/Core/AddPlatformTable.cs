/*
 * Creates the Platform table, which holds each platform's name, alias, passport, service URLs,
 * logo, colours and last access time, and drops it on rollback. It has the lowest migration number
 * here, so it runs first. MenuItem and Media declare foreign keys to Platform.Id, so they need
 * this table to exist.
 */
using FluentMigrator;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.Core
{
    [Migration(201906031100)]
    public class AddPlatformTable : Migration
    {
        public override void Up()
        {
            // Every column except Id is NotNullable with no default, so each insert must supply
            // all ten values, including LastAccess.
            Create.Table("Platform")
                .WithColumn("Id")
                    .AsInt32()
                    .PrimaryKey()
                    .Identity()
                .WithColumn("Name")
                    .AsString()
                    .NotNullable()
                .WithColumn("Alias")
                    .AsString()
                    .NotNullable()
                .WithColumn("Passport")
                    .AsString()
                    .NotNullable()
                .WithColumn("Url")
                    .AsString()
                    .NotNullable()
                .WithColumn("UrlLmsNet")
                    .AsString()
                    .NotNullable()
                .WithColumn("UrlApiLmsNet")
                    .AsString()
                    .NotNullable()
                .WithColumn("LogoUrl")
                    .AsString()
                    .NotNullable()
                .WithColumn("MainColor")
                    .AsString()
                    .NotNullable()
                .WithColumn("SecondaryColor")
                    .AsString()
                    .NotNullable()
                .WithColumn("LastAccess")
                    .AsDateTime()
                    .NotNullable();
        }

        public override void Down()
        {
            Delete.Table("Platform");
        }
    }
}
