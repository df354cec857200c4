/*
 * Upgrades the template tables. Each of three type-name columns has version, culture and public
 * key token stripped from its stored values and is then renamed with a "String" suffix. The
 * existence check in SanitizeTypeColumn makes reruns harmless: once a column is renamed, the old
 * name is gone and both cleanup and rename are skipped. On SQLite only, unique constraints
 * covering ContentType are dropped before that column is renamed.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MelveTec;

namespace Pleasant.Templating.Migration
{
    public class MigratorV3
    {
        private readonly Database _database;

        public MigratorV3(Database database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }
            _database = database;
        }

        public void Update()
        {
            var templateTable = new MetaTableName(null, "Template");
            if (SanitizeTypeColumn(templateTable, "LayoutType"))
            {
                _database.RenameColumn(templateTable, "LayoutType", "LayoutTypeString");
            }
            if (SanitizeTypeColumn(templateTable, "DataType"))
            {
                _database.RenameColumn(templateTable, "DataType", "DataTypeString");
            }

            var templateContentTable = new MetaTableName(null, "TemplateContent");
            if (SanitizeTypeColumn(templateContentTable, "ContentType"))
            {
                // Other database types rename ContentType with their constraints left in place.
                if (_database.DatabaseType == "SQLite")
                {
                    foreach (var constraint in _database.GetUniqueConstraints(templateContentTable)
                        .Where(x => x.Columns.Contains("ContentType")))
                    {
                        _database.DropUniqueConstraint(templateContentTable, constraint);
                    }
                }
                _database.RenameColumn(templateContentTable, "ContentType", "ContentTypeString");
            }
        }

        /// <summary>
        /// Returns false when the table or column is missing, which is also the signal to skip the
        /// rename. Otherwise it returns true, even if there were no rows.
        /// </summary>
        protected virtual bool SanitizeTypeColumn(MetaTableName table, string columnName)
        {
            if (!_database.TableExists(table) || !_database.ColumnExists(table, columnName))
            {
                return false;
            }
            // All Id and value pairs are read into memory before any update runs, so the read
            // command is closed first.
            DataTable dataTable;
            using (var command = _database.CreateCommand())
            {
                command.CommandText = string.Format(
                    "SELECT {0} FROM {1}",
                    _database.QuoteColumns(new[] { "Id", columnName }),
                    _database.QuoteTable(table)
                    );
                dataTable = command.ExecuteDataTable();
            }
            foreach (DataRow row in dataTable.Select())
            {
                // Null type names are left as null.
                if (row.IsNull(columnName))
                {
                    continue;
                }
                var oldValue = (string)row[columnName];
                var newValue = SanitizeTypeString(oldValue);
                using (var command = _database.CreateCommand())
                {
                    command.CommandText = string.Format(
                        "UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                        _database.QuoteTable(table),
                        _database.QuoteColumn(columnName),
                        command.Parameter(newValue),
                        _database.QuoteColumn("Id"),
                        command.Parameter(row["Id"])
                        );
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        protected virtual string SanitizeTypeString(string type)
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
