/*
 * Creates the MenuItem table, which stores menu entries tied to a platform and a user, each with
 * its text, identifier, URL and icon, and drops it on rollback.
 */
using FluentMigrator;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.Core.Menu
{
    [Migration(201906041042)]
    public class AddMenuItemTable : Migration
    {
        public override void Up()
        {
            // PlatformId and UserId are required foreign keys, so the Platform and User tables
            // must exist when this runs. Platform comes from a lower-numbered migration. All
            // remaining columns are non-nullable strings.
            Create.Table("MenuItem")
                .WithColumn("Id")
                    .AsInt32()
                    .PrimaryKey()
                    .Identity()
                .WithColumn("PlatformId")
                    .AsInt32()
                    .ForeignKey("Platform", "Id")
                    .NotNullable()
                .WithColumn("UserId")
                    .AsInt32()
                    .ForeignKey("User", "Id")
                    .NotNullable()
                .WithColumn("Text")
                    .AsString()
                    .NotNullable()
                .WithColumn("Identifier")
                    .AsString()
                    .NotNullable()
                .WithColumn("Url")
                    .AsString()
                    .NotNullable()
                .WithColumn("Icon")
                    .AsString()
                    .NotNullable();
        }

        public override void Down()
        {
            Delete.Table("MenuItem");
        }
    }
}
