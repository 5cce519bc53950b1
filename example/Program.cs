// The host's part, and no more: runs SC2 for each record on the command line, printing each step.
using System;
using System.Windows.Forms;
using Plugins.Common;
using SC2;

namespace SC2Example
{
    class Program
    {
        /// <summary>
        /// Constructing SC2Provider needs an IPluginHost, and the SDK's interface declares no
        /// members, so an empty class satisfies it.
        /// </summary>
        class Host : IPluginHost
        {
        }

        static int Main(string[] args) {
            // args[0] names the table and at least one record must follow it, so fewer than two
            // arguments prints the usage and exits with 1.
            if (args.Length < 2) {
                Console.WriteLine("Usage: SC2Example <table> <ID>[=<identification number>] ...");
                return 1;
            }

            // UpdateSource takes a DataGridViewRow, so each record gets its own row in a grid
            // whose ID column holds the text before '='.
            DataGridView grid = new DataGridView();
            grid.Columns.Add("ID", "ID");
            SC2Provider provider = new SC2Provider(new Host());
            using (SC2DataSourceWrapper wrapper = new SC2DataSourceWrapper()) {
                for (int i = 1; i < args.Length; i++) {
                    // The split limit of 2 leaves any later '=' in the identification number:
                    // "5=12=3" gives ID "5" and number "12=3".
                    string[] record = args[i].Split(new char[] { '=' }, 2);
                    DataGridViewRow row = grid.Rows[grid.Rows.Add(new object[] { record[0] })];
                    Console.WriteLine("Record " + record[0]);
                    try {
                        SC2Structure structure = new SC2Structure();
                        structure.UpdateTableSource = args[0];
                        // A record given as ID=number sets the identification number, and a bare
                        // ID falls back to the structure's defaults.
                        if (record.Length > 1) {
                            structure.IdentificationNumber = record[1];
                        }
                        else {
                            ((IPluginData)structure).setDefaultValues();
                        }
                        Console.WriteLine("  identification number: " + structure.IdentificationNumber);
                        // Prepare receives a Helpers key that names this same structure object,
                        // not a copy of it, so the provider's changes are seen by the UpdateSource
                        // calls below.
                        provider.Prepare(Common.Helpers.SerializeToString(structure));
                        Console.WriteLine("  prepared");
                        provider.Encode(new PrintRowEventArgs());
                        Console.WriteLine("  encoded");
                        Console.WriteLine("  FORMAT written: " + wrapper.UpdateSource(row, DefinitionCommon.CardState.FORMAT, DefinitionCommon.CardOperationStatus.SUCCESS, structure, string.Empty, null));
                        Console.WriteLine("  PERSO written: " + wrapper.UpdateSource(row, DefinitionCommon.CardState.PERSO, DefinitionCommon.CardOperationStatus.SUCCESS, structure, string.Empty, null));
                    }
                    catch (Exception ex) {
                        // A failure in any step is printed, and the loop goes on to the next
                        // record; the exit code stays 0.
                        Console.WriteLine("  failed: " + ex.Message);
                    }
                }
            }
            return 0;
        }
    }
}
