/*
 * MySQL implementation of Database. It supplies the NHibernate dialect and driver settings,
 * creates MySqlConnection and adapter objects, renders column types and default values as MySQL
 * SQL, and maps information_schema type names back to MetaDbType. Schema inspection reads
 * information_schema for tables and foreign keys, and SHOW INDEXES for indexes. In MySQL a
 * database serves as the schema, so the current database stands in for the default schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using Pleasant.Extensions;
using Pleasant.Numeric.Measures;

namespace MelveTec
{
    public class DatabaseMySQL : Database
    {
        /// <summary>
        /// Internal, so only code in this assembly creates instances; the connection string is
        /// stored exactly as given.
        /// </summary>
        internal DatabaseMySQL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        protected override void AddTrackingMetaData(MetaDatabase database)
        {
            throw new NotImplementedException();
        }

        protected override void SetNHibernateProperties(Dictionary<string, string> properties)
        {
            // Base settings are added first; Dictionary.Add throws if the base has already set
            // dialect or connection.driver_class.
            base.SetNHibernateProperties(properties);

            properties.Add("dialect", "NHibernate.Dialect.MySQL5Dialect");
            properties.Add("connection.driver_class", "NHibernate.Driver.MySqlDataDriver");
        }
        /// <summary>
        /// Concatenates key=value pairs separated by semicolons with no quoting, for example host
        /// db1 and database app give Server=db1;Database=app;Uid=...;Pwd=...; a value containing
        /// ';' alters how the string parses.
        /// </summary>
        public static string BuildConnectionString(string host, string database, string username, string password)
        {
            return "Server=" + host + ";Database=" + database + ";Uid=" + username + ";Pwd=" + password;
        }
        public override DbConnection CreateConnection()
        {
            // A new MySqlConnection starts closed; the caller opens and disposes it.
            DbConnection result = new MySqlConnection();
            result.ConnectionString = ConnectionString;
            return result;
        }

        public override DbDataAdapter CreateAdapter()
        {
            return new MySqlDataAdapter();
        }

        public override string DefaultSchema
        {
            // The default schema is whichever database the connection currently uses, which is why
            // ChangeDatabase also shifts it.
            get { return CurrentDatabase; }
        }

        /// <summary>
        /// Renders a default as a SQL literal: booleans as 0 or 1, numbers with the invariant
        /// culture so that 1.5 never becomes 1,5, dates quoted without milliseconds, and strings
        /// quoted with single quotes doubled, so it's becomes 'it''s'; any other type throws.
        /// </summary>
        public override string GetDefaultValue(MetaDefaultValue value)
        {
            switch (value.Type)
            {
                case MetaDefaultValueType.Boolean:
                    return ((bool)value.DefaultValue == false) ? "0" : "1";
                case MetaDefaultValueType.Integer:
                case MetaDefaultValueType.Double:
                case MetaDefaultValueType.Decimal:
                    return Convert.ToString(value.DefaultValue, CultureInfo.InvariantCulture);
                case MetaDefaultValueType.Programmatic:
                    // Programmatic defaults go in unquoted, as raw SQL text.
                    return value.DefaultValue.ToString();
                case MetaDefaultValueType.DateTime:
                    return "'" + ((DateTime)value.DefaultValue).ToLessAmbiguousStringWithoutMilliseconds() + "'";
                case MetaDefaultValueType.CurrentDateTime:
                    return "NOW()";
                case MetaDefaultValueType.String:
                    return "'" + value.DefaultValue.ToString().Replace("'", "''") + "'";
                default:
                    throw new NotImplementedException("DatabaseMySQL.GetDefaultValue does not support: " + value.Type);
            }
        }

        /// <summary>
        /// String and StringFixedLength come back as varchar and char with no length attached; Guid
        /// maps to char(36), the length of a hyphenated GUID string.
        /// </summary>
        public override string GetTypeName(MetaDbType type)
        {
            switch (type)
            {
                case MetaDbType.Binary:
                    return "longblob";
                case MetaDbType.Boolean:
                    return "boolean";
                case MetaDbType.DateTime:
                    return "datetime";
                case MetaDbType.Decimal:
                    return "decimal";
                case MetaDbType.Double:
                    return "double";
                case MetaDbType.Single:
                    return "float";
                case MetaDbType.Guid:
                    return "char(36)";
                case MetaDbType.Int16:
                    return "smallint";
                case MetaDbType.Int32:
                    return "int";
                case MetaDbType.Int64:
                    return "bigint";
                case MetaDbType.String:
                    return "varchar";
                case MetaDbType.StringFixedLength:
                    return "char";
                case MetaDbType.StringText:
                    return "longtext";
                default:
                    throw new Exception("DatabaseMySQL has no mapping for type: " + type);
            }
        }

        /// <summary>
        /// The reverse of GetTypeName, but not a one-to-one inverse: several MySQL types fold into
        /// one MetaDbType, so tinyint and smallint both become Int16, date and time become
        /// DateTime, and enum reads as String. The length, precision, scale and default arguments
        /// are not used, and an unlisted name throws.
        /// </summary>
        protected override MetaDbType MapStringToMetaDbType(string type, long? stringLength, int? precision, int? scale, object columnDefault)
        {
            switch (type)
            {
                case "binary":
                case "longblob":
                case "blob":
                    return MetaDbType.Binary;
                case "boolean":
                    return MetaDbType.Boolean;
                case "datetime":
                case "timestamp":
                case "time":
                case "date":
                    return MetaDbType.DateTime;
                case "decimal":
                case "numeric":
                    return MetaDbType.Decimal;
                case "double":
                    return MetaDbType.Double;
                case "tinyint":
                case "smallint":
                    return MetaDbType.Int16;
                case "int":
                    return MetaDbType.Int32;
                case "bigint":
                    return MetaDbType.Int64;
                case "float":
                    return MetaDbType.Single;
                case "varchar":
                    return MetaDbType.String;
                case "char":
                    return MetaDbType.StringFixedLength;
                case "text":
                case "mediumtext":
                case "longtext":
                    return MetaDbType.StringText;
                case "enum":
                    return MetaDbType.String;
                default:
                    throw new Exception("DatabaseMySQL has no mapping for type: " + type);
            }
        }

        public override string ParameterPrefix
        {
            // Parameter names in command text carry the @ prefix, as in @database below.
            get { return "@"; }
        }

        public override void LockTable(MetaTableName tableName)
        {
            throw new NotImplementedException("DatabaseMySQL.LockTable not implemented.");
        }

        /// <summary>
        /// Wraps the name in backticks and doubles any backtick inside it, so a`b becomes `a``b`;
        /// the method is also used to quote index and schema names.
        /// </summary>
        public override string QuoteColumn(string column)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            return "`" + column.Replace("`", "``") + "`";
        }

        public override void RenameColumn(MetaTableName table, string oldColumn, string newColumn)
        {
            throw new NotImplementedException("DatabaseMySQL.RenameColumn not implemented.");
        }

        public override void AlterNotNullConstraint(MetaTableName table, string column, bool nullable)
        {
            throw new NotImplementedException("DatabaseMySQL.AlterNotNullConstraint not implemented.");
        }

        /// <summary>
        /// A null default produces DROP DEFAULT; otherwise GetDefaultValue renders the literal, for
        /// example ALTER TABLE ... ALTER COLUMN `Qty` SET DEFAULT 0.
        /// </summary>
        public override void AlterDefault(MetaTableName table, string column, MetaDefaultValue defaultValue)
        {
            var drop = defaultValue == null ? "DROP DEFAULT" : "SET DEFAULT " + GetDefaultValue(defaultValue);
            Exec(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2}", QuoteTable(table), QuoteColumn(column), drop));
        }

        public override DatabaseType DatabaseType
        {
            get { return DatabaseType.MySQL; }
        }

        public override void ChangeDatabase(string dbName)
        {
            // Disposes first, then rewrites the Database entry of the connection string, so the
            // next connection created opens against dbName.
            Dispose();

            ConnectionString = SetConnectionStringVariable(ConnectionString, "Database", dbName);
        }

        public override bool DatabaseExists(string databaseName)
        {
            using (EnhancedCommand cmd = CreateCommand())
            {
                cmd.CommandText = "select count(*) from information_schema.schemata where SCHEMA_NAME = @database";
                cmd.CreateParameter("@database", databaseName);
                // The scalar count is converted with Convert.ToInt64; any count above zero means
                // the database exists.
                return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
        }
        /// <summary>
        /// Lists only tables of the current database; ParseTableName receives null as the schema
        /// argument, along with the table name.
        /// </summary>
        protected override IEnumerable<MetaTableName> GetTablesInternal()
        {
            List<MetaTableName> result = new List<MetaTableName>();
            using (EnhancedCommand cmd = CreateCommand())
            {
                cmd.CommandText = "select table_schema, table_name from information_schema.tables where table_schema = @CURDB";
                cmd.CreateParameter("CURDB", this.CurrentDatabase);
                foreach (DataRow row in cmd.ExecuteDataTable().Rows)
                {
                    result.Add(ParseTableName(null, row["table_name"]));
                }
            }
            return result;
        }
        public override IEnumerable<string> GetSchemas()
        {
            throw new NotImplementedException();
        }


        protected override DataTable GetForeignKeyDataTable(MetaTableName table)
        {
            using (EnhancedCommand cmd = CreateCommand())
            {
                // Joins referential_constraints to key_column_usage twice, once for the
                // referencing columns and once for the referenced ones; composite keys are paired
                // column by column through position_in_unique_constraint = ordinal_position.
                cmd.CommandText = @"select
                              rc.constraint_schema as constraint_schema,
                              rc.constraint_name as constraint_name,
                              kcuf.table_schema as table_schema,
                              kcuf.table_name as table_name,
                              kcuf.column_name as fkey_from_column,
                              kcup.table_schema as fkey_to_schema,
                              kcup.table_name as fkey_to_table,
                              kcup.column_name as fkey_to_column
                          from information_schema.referential_constraints rc
                          inner join information_schema.key_column_usage kcuf on rc.constraint_schema = kcuf.constraint_schema and rc.constraint_name = kcuf.constraint_name
                          inner join information_schema.key_column_usage kcup on rc.unique_constraint_schema = kcup.constraint_schema and rc.unique_constraint_name = kcup.constraint_name and kcuf.position_in_unique_constraint = kcup.ordinal_position";

                cmd.CommandText += " where kcuf.table_schema = @schema";

                // With a table, rows are limited to that table in its schema; with null, every
                // foreign key in the current database is returned.
                if (table != null)
                {
                    cmd.CreateParameter("schema", this.Schema(table));
                    cmd.CommandText += " and kcuf.table_name = @table";
                    cmd.CreateParameter("table", table.Name);
                }
                else
                {
                    cmd.CreateParameter("schema", CurrentDatabase);
                }


                return cmd.ExecuteDataTable();
            }
        }

        public override void CreateRecursiveView(MetaTableName table, string idColumn, string parentColumn, MetaTableName ancestorView, string descendantColumn, string ancestorColumn, string depthColumn)
        {
            throw new NotImplementedException("DatabaseMySQL.CreateRecursiveView not implemented.");
        }

        public override string CommandTextForMaxInactiveTrackingVersion(string outputParameter)
        {
            throw new NotImplementedException();
        }

        public override void DropPrimaryConstraint(MetaTableName table)
        {
            // Looks up the primary key first and throws its own exception naming the table before
            // any SQL is sent.
            var pk = GetPrimaryKey(table);
            if (pk == null)
                throw new Exception("There is no primary key to remove on table: " + table);

            Exec("ALTER TABLE " + QuoteTable(table) + " DROP PRIMARY KEY");
        }

        public override IEnumerable<MetaIndex> GetIndexes(MetaTableName tableName)
        {
            using (EnhancedCommand cmd = CreateCommand())
            {
                // SHOW INDEXES returns one row per index column, including the primary key under
                // Key_name PRIMARY.
                cmd.CommandText = string.Format("SHOW INDEXES IN {0} IN {1}", QuoteColumn(tableName.Name),
                                                QuoteColumn(Schema(tableName)));
                var allTuples = new Dictionary<string, List<Tuple<string, long>>>();
                foreach (DataRow row in cmd.ExecuteDataTable().Rows)
                {
                    string indexName = (string)row["Key_name"];
                    string columnName = (string)row["Column_name"];
                    if (!allTuples.ContainsKey(indexName))
                        allTuples[indexName] = new List<Tuple<string, long>>();
                    allTuples[indexName].Add(new Tuple<string, long>(columnName, (long)row["Seq_in_index"]));
                }

                var finalDict = new List<MetaIndex>();

                // Each index's columns are ordered by Seq_in_index; for example, rows b at 2 and a
                // at 1 give an index on a, b.
                foreach (var t in allTuples)
                {
                    var foo = new MetaIndex(t.Value.OrderBy(c => c.Item2).Select(c => c.Item1));
                    foo.IndexName = t.Key;
                    finalDict.Add(foo);
                }

                return finalDict;
            }
        }

        /// <summary>
        /// Reads the table's current indexes and drops each one that MetaIndex.Equals reports as
        /// equal, using its database name; if none matches, nothing is executed.
        /// </summary>
        public override void DropIndex(MetaTableName table, MetaIndex index)
        {
            foreach(var dbIndex in GetIndexes(table))
            {
                if (dbIndex.Equals(index))
                {
                    Exec("DROP INDEX " + QuoteColumn(dbIndex.IndexName) + " ON " + QuoteTable(table));
                }
            }
        }

        public override string SampleConnectionString
        {
            get { return ""; }
        }
    }
}
