/*
 * Checks SC2DataSourceWrapper.UpdateSource against a fresh SQLite file in its own temporary
 * folder. The constructor builds the Cards table from the shipped schema, adds records 1 and 2,
 * and points the plug-in's connection string at the file. Each test then calls update with one
 * card state for the grid row whose ID is 2. It reads the table back through its own connection
 * through cards. Dispose closes that connection, then deletes the folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Plugins.Common;
using Xunit;

namespace SC2.Tests
{
    public class SC2DataSourceWrapperTests : IDisposable
    {
        /// <summary>
        /// A random folder name gives each test instance its own database, so the tests share no
        /// records.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly SqliteConnection db;
        readonly DataGridViewRow row;
        readonly SC2Structure structure = new SC2Structure();
        readonly SC2DataSourceWrapper wrapper = new SC2DataSourceWrapper();

        public SC2DataSourceWrapperTests() {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Cards.db");
            SC2PluginSettings.ConnectionString = "Provider=SQLite;Data Source=" + file;
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
            // The schema comes from Plugins/Cards.sql beside the test assembly; the INSERT is
            // appended so that it runs in the same command.
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "Cards.sql"));
            new SqliteCommand(schema + "INSERT INTO Cards (ID) VALUES (1), (2);", db).ExecuteNonQuery();

            DataGridView grid = new DataGridView();
            grid.Columns.Add("ID", "ID");
            // The row's ID is 2, so the tests can show that record 1 is left untouched.
            row = grid.Rows[grid.Rows.Add(new object[] { 2 })];
            structure.UpdateTableSource = "Cards";
            structure.IdentificationNumber = "987654321";
            // No Prepare runs here, so the serial number is set directly.
            structure.CardSerialNumber = "04A1B2C3D4E5F6";
        }

        public void Dispose() {
            // The connection is disposed first, so the file is no longer held open when the folder
            // is deleted.
            db.Dispose();
            Directory.Delete(folder, true);
        }

        bool update(DefinitionCommon.CardState state) {
            return wrapper.UpdateSource(row, state, DefinitionCommon.CardOperationStatus.SUCCESS, structure, string.Empty, null);
        }

        string cards() {
            // quote() wraps text in single quotes and writes NULL as NULL, and group_concat joins
            // the records with ';', so an untouched table reads "1 NULL NULL NULL;2 NULL NULL
            // NULL".
            return (string)new SqliteCommand("SELECT group_concat(ID || ' ' || quote(UserPinAdmin) || ' ' || quote(SignAdminPin) || ' ' || quote(SerialNumber), ';') FROM Cards", db).ExecuteScalar();
        }

        [Fact]
        public void EachStateWritesItsColumnsToTheRowsRecord() {
            // INIT succeeds but leaves every column NULL.
            Assert.True(update(DefinitionCommon.CardState.INIT));
            Assert.Equal("1 NULL NULL NULL;2 NULL NULL NULL", cards());

            Assert.True(update(DefinitionCommon.CardState.FORMAT));
            // After FORMAT, record 2 holds the structure's UserPinAdmin and SignPinAdmin, and its
            // SerialNumber is still NULL.
            string formatted = $"1 NULL NULL NULL;2 '{structure.UserPinAdmin}' '{structure.SignPinAdmin}' ";
            Assert.Equal(formatted + "NULL", cards());

            Assert.True(update(DefinitionCommon.CardState.PERSO));
            Assert.Equal(formatted + "'04A1B2C3D4E5F6'", cards());
        }

        [Fact]
        public void MissingTableReturnsFalse() {
            structure.UpdateTableSource = "Missing";
            // A missing table gives false rather than an exception.
            Assert.False(update(DefinitionCommon.CardState.FORMAT));
        }

        [Fact]
        public void DataSourceThatCannotBeOpenedThrows() {
            // The "missing" subfolder does not exist, so SQLite cannot create the file there; the
            // test expects an ApplicationException carrying SQLite's message.
            SC2PluginSettings.ConnectionString = "Provider=SQLite;Data Source=" + Path.Combine(folder, "missing", "Cards.db");
            ApplicationException ex = Assert.Throws<ApplicationException>(() => update(DefinitionCommon.CardState.FORMAT));
            Assert.Equal("Unable to open the database file", ex.Message);
        }
    }
}
