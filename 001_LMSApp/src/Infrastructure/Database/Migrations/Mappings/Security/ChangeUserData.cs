/*
 * Data migration that rewrites stored user credentials in place: Up replaces each User row's Login
 * and Password with their encrypted form from SimpleEncryption, and Down decrypts them back. Both
 * directions read every row into memory first, then issue one parameterized UPDATE per row on the
 * same connection. Down only inverts Up because both call Encrypt and Decrypt with the same
 * default password.
 */
using System.Collections.Generic;
using System.Data;
using LMS.App.Infrastructure.Helper.Encryption;
using FluentMigrator;

namespace LMS.App.Infrastructure.Database.Migrations.Mappings.Security
{
    [Migration(201908291110)]
    public class ChangeUserData : Migration
    {
        public override void Up()
        {
            Execute.WithConnection((conn, tran) =>
            {
                // Each dictionary's keys double as the SQL parameter names built below, so they
                // must match the placeholders in the UPDATE text.
                var users = new List<Dictionary<string, object>>();

                //Select
                var commandSelect = conn.CreateCommand();
                commandSelect.CommandText = "SELECT U.Id, U.Login, U.Password FROM User U";
                IDataReader reader = commandSelect.ExecuteReader();
                while (reader.Read())
                {
                    // Blank logins or passwords come back unchanged from Encrypt, so those rows
                    // keep their stored value.
                    users.Add(new Dictionary<string, object>()
                    {
                        { "Id", reader.GetInt32(0) },
                        { "Login", reader.GetString(1).Encrypt() },
                        { "Password", reader.GetString(2).Encrypt() }
                    });
                }
                // The reader is closed before any update runs, so no UPDATE executes while the
                // SELECT is still stepping through the same table.
                reader.Close();

                //Update
                foreach (var user in users)
                {
                    var commandUpdate = conn.CreateCommand();
                    commandUpdate.CommandText = $"UPDATE USER SET Login = @Login, Password = @Password WHERE Id = @Id";
                    foreach (var key in user)
                    {
                        var param = commandUpdate.CreateParameter();
                        // Example: the key Login becomes parameter @Login, and a row with Id 5
                        // updates only the record whose Id is 5.
                        param.ParameterName = $"@{key.Key}";
                        param.Value = key.Value;
                        commandUpdate.Parameters.Add(param);
                    }
                    commandUpdate.ExecuteNonQuery();
                }
            });
        }

        public override void Down()
        {
            Execute.WithConnection((conn, tran) =>
            {
                var users = new List<Dictionary<string, object>>();
                var commandSelect = conn.CreateCommand();
                commandSelect.CommandText = "SELECT U.Id, U.Login, U.Password FROM User U";
                IDataReader reader = commandSelect.ExecuteReader();
                while (reader.Read())
                {
                    // Decrypt expects the Base64 text that Up produced; a value that is not valid
                    // Base64 throws and stops the rollback.
                    users.Add(new Dictionary<string, object>()
                    {
                        { "Id", reader.GetInt32(0) },
                        { "Login", reader.GetString(1).Decrypt() },
                        { "Password", reader.GetString(2).Decrypt() }
                    });
                }
                reader.Close();

                foreach (var user in users)
                {
                    var commandUpdate = conn.CreateCommand();
                    commandUpdate.CommandText = $"UPDATE USER SET Login = @Login, Password = @Password WHERE Id = @Id";
                    foreach (var key in user)
                    {
                        var param = commandUpdate.CreateParameter();
                        param.ParameterName = $"@{key.Key}";
                        param.Value = key.Value;
                        commandUpdate.Parameters.Add(param);
                    }
                    commandUpdate.ExecuteNonQuery();
                }
            });
        }
    }
}
