/*
 * Creates the Tour table, one row per named tour with a required view count, and drops it on
 * rollback.
 */
using FluentMigrator;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.App
{
    [Migration(201906031752)]
    public class AddTourTable : Migration
    {
        public override void Up()
        {
            // Id is an identity key, so inserts supply only Name and ViewCount.
            Create.Table("Tour")
                .WithColumn("Id")
                    .AsInt32()
                    .PrimaryKey()
                    .Identity()
                .WithColumn("Name")
                    .AsString()
                    .NotNullable()
                .WithColumn("ViewCount")
                    .AsInt32()
                    .NotNullable();
        }

        public override void Down()
        {
            Delete.Table("Tour");
        }
    }
}
