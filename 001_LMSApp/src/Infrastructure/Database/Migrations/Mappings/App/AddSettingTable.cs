/*
 * Creates the Setting table of typed key/value entries and seeds it with one row; Down drops the
 * table, which removes the seed with it. Its migration number sits above those of Platform and
 * Tour and below those of MenuItem and Media, so FluentMigrator applies it between them.
 */
using FluentMigrator;
using LMS.App.Domain.Enum.Core;
using System;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.App
{
    [Migration(201906041009)]
    public class AddSettingTable : Migration
    {
        public override void Up()
        {
            Create.Table("Setting")
                .WithColumn("Id")
                    .AsInt32()
                    .PrimaryKey()
                    .Identity()
                .WithColumn("Identifier")
                    .AsInt32()
                    .NotNullable()
                .WithColumn("IdentifierText")
                    .AsString()
                    .NotNullable()
                .WithColumn("Type")
                    .AsInt32()
                    .NotNullable()
                .WithColumn("Value")
                    .AsString()
                    .NotNullable();

            // Seeds DownloadOnlyUsingWifi as a boolean setting that defaults to on. The enum is
            // stored both as its int and as its name. The value is the text from bool.ToString(),
            // "True", so readers must parse strings.
            Insert.IntoTable("Setting").Row(new
            {
                Identifier = (int)SettingIdentifier.DownloadOnlyUsingWifi,
                IdentifierText = SettingIdentifier.DownloadOnlyUsingWifi.ToString(),
                Type = (int)SettingType.Boolean,
                Value = true.ToString()
            });
        }

        public override void Down()
        {
            Delete.Table("Setting");
        }
    }
}
