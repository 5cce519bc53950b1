// Small working replacement, off Windows, for the part of System.Data.OleDb that SC2DataSourceWrapper
// calls (Mono's OleDb is not implemented): the work goes to SQLite through Mono.Data.Sqlite.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection connection;

        // The OLE DB connection string without its Provider part; the rest (Data Source=a file) is SQLite's.
        public OleDbConnection(string connectionString) {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            builder.Remove("Provider");
            connection = new SqliteConnection(builder.ConnectionString);
        }

        public void Open() {
            try {
                connection.Open();
            }
            catch (SqliteException ex) {
                throw new OleDbException(ex.Message);
            }
        }

        public void Close() {
            connection.Close();
        }

        public void Dispose() {
            connection.Dispose();
        }
    }

    internal class OleDbCommand
    {
        readonly SqliteCommand command;

        public OleDbCommand(string query, OleDbConnection con) {
            command = new SqliteCommand(query, con.connection);
        }

        public SqliteParameterCollection Parameters {
            get { return command.Parameters; }
        }

        public int ExecuteNonQuery() {
            try {
                return command.ExecuteNonQuery();
            }
            catch (SqliteException ex) {
                throw new OleDbException(ex.Message);
            }
        }
    }

    internal class OleDbException : Exception
    {
        public OleDbException(string message) : base(message) {
        }
    }
}
