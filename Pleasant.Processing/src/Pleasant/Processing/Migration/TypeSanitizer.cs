/*
 * Migration step that rewrites stored type-name strings in ManualTrigger.TriggerType and
 * ProcessorInstance.ProcessorType. It removes the Version, Culture and PublicKeyToken parts. It
 * reads every Id and type pair into a DataTable, then sends one parameterized UPDATE per non-null
 * row. A missing table or column is skipped quietly, so the step can run against a database that
 * lacks either.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MelveTec;

namespace Pleasant.Processing.Migration
{
    public static class TypeSanitizer
    {
        public static void UpdateDatabase(MelveTec.Database db)
        {
            SanitizeTypeColumn(db, "ManualTrigger", "TriggerType");
            SanitizeTypeColumn(db, "ProcessorInstance", "ProcessorType");
        }

        private static void SanitizeTypeColumn(MelveTec.Database db, string tableName, string columnName)
        {
            MetaTableName table = new MetaTableName(null, tableName);
            if (!db.TableExists(table) ||
                !db.ColumnExists(table, columnName))
            {
                return;
            }

            DataTable dataTable;
            using (EnhancedCommand cmd = db.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT {0} FROM {1}",
                                                db.QuoteColumns(new[] {"Id", columnName}),
                                                db.QuoteTable(table)
                                    );
                // All rows are loaded before the first UPDATE is sent.
                dataTable = cmd.ExecuteDataTable();
            }

            foreach (DataRow row in dataTable.Select())
            {
                if (row.IsNull(columnName))
                {
                    continue;
                }
                // Every non-null row is written back, even when the sanitized value equals the old
                // one.
                string newValue = SanitizeTypeString((string) row[columnName]);

                EnhancedCommand updateCmd = db.CreateCommand();
                try
                {
                    // Both the value and the Id go in as command parameters. Only table and column
                    // names, quoted by the database, are formatted into the SQL text.
                    updateCmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                                          db.QuoteTable(table),
                                                          db.QuoteColumn(columnName),
                                                          updateCmd.Parameter(newValue),
                                                          db.QuoteColumn("Id"),
                                                          updateCmd.Parameter(row["Id"])
                        );
                    updateCmd.ExecuteNonQuery();
                }
                finally
                {
                    if (updateCmd != null)
                    {
                        updateCmd.Dispose();
                    }
                }
            }
        }

        internal static string SanitizeTypeString(string type)
        {
            if (type == null)
            {
                return null;
            }
            type = Regex.Replace(type, @", Version=\d+.\d+.\d+.\d+", string.Empty);
            type = Regex.Replace(type, @", Culture=\w+", string.Empty);
            type = Regex.Replace(type, @", PublicKeyToken=\w+", string.Empty);
            return type;
        }
    }
}
