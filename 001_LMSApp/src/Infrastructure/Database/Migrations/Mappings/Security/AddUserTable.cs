/*
 * Defines the schema migration that creates the User table, with a foreign key to the Platform
 * table's Id, and drops the table again on rollback.
 */
using FluentMigrator;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.Security
{
    /// <summary>
    /// FluentMigrator applies migrations in ascending version order, so this runs before
    /// ChangeUserData, which has a larger number; the Platform table must already exist when Up
    /// runs because of the foreign key.
    /// </summary>
    [Migration(201906041029)]
    public class AddUserTable : Migration
    {
        public override void Up()
        {
            Create.Table("User")
                .WithColumn("Id").AsInt32().PrimaryKey().Identity()
                .WithColumn("PlatformId").AsInt32().ForeignKey("Platform", "Id").NotNullable()
                .WithColumn("UserId").AsInt32().NotNullable()
                .WithColumn("UserSystemLegacyId").AsInt32().NotNullable()
                .WithColumn("Name").AsString().NotNullable()
                .WithColumn("Avatar").AsString().NotNullable()
                .WithColumn("Login").AsString().NotNullable()
                .WithColumn("Password").AsString().NotNullable()
                .WithColumn("IsLogged").AsBoolean().NotNullable()
                .WithColumn("LastLogin").AsDateTime().NotNullable();
        }

        public override void Down()
        {
            Delete.Table("User");
        }
    }
}
