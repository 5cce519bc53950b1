/*
 * Writes card results back to a database row after a card step. UpdateSource builds an UPDATE from
 * a template for the given card state, taking values from the SC2Structure and the grid row's ID
 * cell. It runs the statement over OLE DB with the connection string from SC2PluginSettings. Only
 * the FORMAT and PERSO states write anything; every other state just opens and closes the
 * connection and reports success.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using Plugins.Common;

namespace SC2
{
    public class SC2DataSourceWrapper : IDataSourceWrapper
    {
        #region IDataSourceWrapper Members

        #region Constants
        /// <summary>
        /// The placeholder words are swapped by plain text replacement. The table name from the
        /// structure goes into the SQL text, while column values are bound as ? parameters.
        /// </summary>
        private const string UPDATE_STATEMENT = "UPDATE table_name SET column_expression WHERE search_condition";
        #endregion

        public SC2DataSourceWrapper() {
        }

        public void Dispose() {
        }

        public bool UpdateSource(DataGridViewRow row, DefinitionCommon.CardState state, DefinitionCommon.CardOperationStatus status, IPluginData smartCardDataStructure, string message, Exception ex) {
            bool result = false;
            OleDbConnection con = new OleDbConnection(SC2PluginSettings.ConnectionString);
            OleDbCommand cmd = null;
            string query = string.Empty;
            try {
                using (con) {
                    try {
                        con.Open();
                    }
                    catch (OleDbException exp) {
                        // An open failure is rethrown as ApplicationException, which the outer
                        // OleDbException catch does not handle, so it reaches the caller instead
                        // of yielding false.
                        throw new ApplicationException(exp.Message);
                    }

                    switch (state) {
                        case DefinitionCommon.CardState.END:
                            break;
                        case DefinitionCommon.CardState.FORMAT:
                            // OLE DB binds ? placeholders by position, not by name, so the
                            // parameters below must be added in the same order as the columns in
                            // this expression.
                            query = UPDATE_STATEMENT.Replace("table_name", ((SC2Structure)smartCardDataStructure).UpdateTableSource).Replace("column_expression", "UserPinAdmin = ?,SignAdminPin = ?").Replace("search_condition", "ID = ?");
                            cmd = new OleDbCommand( query, con);
                            cmd.Parameters.AddWithValue("@UserPinAdmin", ((SC2Structure)smartCardDataStructure).UserPinAdmin);
                            cmd.Parameters.AddWithValue("@SignAdminPin", ((SC2Structure)smartCardDataStructure).SignPinAdmin);
                            cmd.Parameters.AddWithValue("@ID", row.Cells["ID"].Value);
                            cmd.ExecuteNonQuery();
                            break;
                        case DefinitionCommon.CardState.INIT:
                            break;
                        case DefinitionCommon.CardState.LOAD_IMAGES:
                            break;
                        case DefinitionCommon.CardState.PERSO:
                            // Stores the serial number that SC2Provider.Prepare read from the card
                            // into the record whose ID matches the grid row.
                            query = UPDATE_STATEMENT.Replace("table_name", ((SC2Structure)smartCardDataStructure).UpdateTableSource).Replace("column_expression", "SerialNumber = ?").Replace("search_condition", "ID = ?");
                            cmd = new OleDbCommand( query, con);
                            cmd.Parameters.AddWithValue("@SerialNumber", ((SC2Structure)smartCardDataStructure).CardSerialNumber);
                            cmd.Parameters.AddWithValue("@ID", row.Cells["ID"].Value);
                            cmd.ExecuteNonQuery();
                            break;
                        case DefinitionCommon.CardState.WRITE_RAW_DATA:
                            break;
                        default:
                            break;
                    }

                    con.Close();
                    con.Dispose();
                }
                result = true;
            }
            catch (OleDbException) {
                result = false;
            }

            return result;
        }

        public bool CheckData(DataGridViewRow row) {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
