/*
 * Creates the Media table, one record per media item for a given platform and user, and drops it
 * on rollback. Besides the identity Id, each row keeps its own MediaId. The row also stores its
 * type fields (TypeId, TypeName, TypeIcon, TypeText) directly, together with its paths and several
 * dates. It carries the highest migration number among these, so it runs after Platform and
 * MenuItem.
 */
using FluentMigrator;
using System;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.Media
{
    [Migration(201906041110)]
    public class AddMediaTable : Migration
    {
        /// <summary>
        /// Description, ImagePath, InitialDate and FinalDate are the only nullable columns.
        /// VisibleOnMedias is a required DateTime, like CreatedOn.
        /// </summary>
        public override void Up()
        {
            // PlatformId and UserId reference Platform.Id and User.Id, so both tables must exist
            // before this migration is applied.
            Create.Table("Media")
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
                .WithColumn("MediaId")
                    .AsInt32()
                    .NotNullable()
                .WithColumn("TypeId")
                    .AsInt32()
                    .NotNullable()
                .WithColumn("TypeName")
                    .AsString()
                    .NotNullable()
                .WithColumn("TypeIcon")
                    .AsString()
                    .NotNullable()
                .WithColumn("TypeText")
                    .AsString()
                    .NotNullable()
                .WithColumn("Name")
                    .AsString()
                    .NotNullable()
                .WithColumn("Description")
                    .AsString()
                    .Nullable()
                .WithColumn("ImagePath")
                    .AsString()
                    .Nullable()
                .WithColumn("MediaPath")
                    .AsString()
                    .NotNullable()
                .WithColumn("CreatedOn")
                    .AsDateTime()
                    .NotNullable()
                .WithColumn("VisibleOnMedias")
                    .AsDateTime()
                    .NotNullable()
                .WithColumn("InitialDate")
                    .AsDateTime()
                    .Nullable()
                .WithColumn("FinalDate")
                    .AsDateTime()
                    .Nullable();
        }

        public override void Down()
        {
            Delete.Table("Media");
        }
    }
}
