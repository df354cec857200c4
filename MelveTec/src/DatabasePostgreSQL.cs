/*
 * Adapts the generic Database base to PostgreSQL through the Npgsql provider: it creates
 * connections and adapters, turns the project's MetaDbType and MetaDefaultValue model into
 * PostgreSQL type names and default expressions, and emits DDL for columns, locks, triggers,
 * functions and recursive views. Introspection reads information_schema and pg_catalog to rebuild
 * tables, schemas, foreign keys, indexes and functions as meta objects. MapStringToMetaDbType and
 * TranslateDatabaseDefaultToMetaDefaultValue act as the reverse of GetTypeName and
 * GetDefaultValue. Commands go through the base class's CreateCommand and Exec, so they target
 * whatever ConnectionString currently names; ChangeDatabase calls Dispose and rewrites that
 * string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
    public class DatabasePostgreSQL : Database
    {
        /// <summary>
        /// Returned by DatabaseType and available as a constant so callers can compare against it
        /// without an instance.
        /// </summary>
        public const string DatabaseTypeName = "PostgreSQL";

        /// <summary>
        /// Protected internal, so only code in this assembly or a subclass can construct one; the
        /// connection string is stored as given, without validation.
        /// </summary>
        protected internal DatabasePostgreSQL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string DatabaseType
        {
            get { return DatabaseTypeName; }
        }

        protected override void SetNHibernateProperties(Dictionary<string, string> properties)
        {
            base.SetNHibernateProperties(properties);
            // Add throws if the base call already put this key in the dictionary, so the base must
            // not set dialect or driver_class.
            properties.Add("dialect", "MelveTec.Dialects.PostgreSQL82Dialect, MelveTec");
            properties.Add("connection.driver_class", "NHibernate.Driver.NpgsqlDriver");
            // The indexer is used instead of Add, so this overwrites any prepare_sql value the
            // base call may have set.
            properties["prepare_sql"] = "false";
        }

        /// <summary>
        /// Parts are concatenated verbatim with no escaping, e.g. ("db1", "app", "u", "pw") gives
        /// "Server=db1;Database=app;User ID=u;Password=pw;Port=5432".
        /// </summary>
        public static string BuildConnectionString(string host, string database, string username, string password, int port = 5432)
        {
            return "Server=" + host + ";Database=" + database + ";User ID=" + username + ";Password=" + password + ";Port=" + port;
        }

        /// <summary>
        /// Returns a new, unopened connection on every call; the caller owns it and must open and
        /// dispose it.
        /// </summary>
        public override DbConnection CreateConnection()
        {
            DbConnection connection = new Npgsql.NpgsqlConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public override DbDataAdapter CreateAdapter()
        {
            return new Npgsql.NpgsqlDataAdapter();
        }

        public override string DefaultSchema
        {
            get { return "public"; }
        }

        /// <summary>
        /// Produces the SQL literal or expression text used after DEFAULT in DDL, such as in
        /// AlterDefault; an unlisted value type throws NotImplementedException.
        /// </summary>
        public override string GetDefaultValue(MetaDefaultValue value)
        {
            switch (value.Type)
            {
                case MetaDefaultValueType.Boolean:
                    {
                        // The cast throws InvalidCastException if DefaultValue is not a boxed
                        // bool.
                        return (bool)value.DefaultValue ? "TRUE" : "FALSE";
                    };
                case MetaDefaultValueType.Integer:
                case MetaDefaultValueType.Double:
                case MetaDefaultValueType.Decimal:
                    // Invariant culture keeps the decimal point as '.', so 1.5 is written as 1.5
                    // and never as 1,5 under a comma-decimal locale.
                    return Convert.ToString(value.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
                case MetaDefaultValueType.Programmatic:
                    {
                        // Programmatic defaults are emitted raw, as an SQL expression, with no
                        // quoting.
                        return value.DefaultValue.ToString();
                    }
                case MetaDefaultValueType.DateTime:
                    {
                        return "'" + ((DateTime)value.DefaultValue).ToLessAmbiguousStringWithoutMilliseconds() + "'";
                    }
                case MetaDefaultValueType.CurrentDateTime:
                    {
                        // When read back, PostgreSQL reports this as "timezone('utc'::text,
                        // now())", the exact string TranslateDatabaseDefaultToMetaDefaultValue
                        // checks for.
                        return "timezone('utc', current_timestamp)";
                    }
                case MetaDefaultValueType.Guid:
                case MetaDefaultValueType.String:
                    {
                        // Embedded quotes are doubled, so it's becomes 'it''s'; GUIDs take the
                        // same path and end up as a quoted literal.
                        return "'" + value.DefaultValue.ToString().Replace("'", "''") + "'";
                    }
                default:
                    throw new NotImplementedException("DatabasePostgreSQL.GetDefaultValue does not support value type: " + value.Type);
            }
        }

        /// <summary>
        /// Maps each MetaDbType to the PostgreSQL name used in column and function DDL; an unlisted
        /// type throws.
        /// </summary>
        public override string GetTypeName(MetaDbType type)
        {
            switch (type)
            {
                case MetaDbType.Binary:
                    return "bytea";
                case MetaDbType.Boolean:
                    return "boolean";
                case MetaDbType.Byte:
                    // PostgreSQL has no one-byte integer, so Byte is stored as smallint and reads
                    // back as Int16 through MapStringToMetaDbType.
                    return "smallint";
                case MetaDbType.DateTime:
                    return "timestamp";
                case MetaDbType.Decimal:
                    return "decimal";
                case MetaDbType.Double:
                    return "float8";
                case MetaDbType.Guid:
                    return "uuid";
                case MetaDbType.Int16:
                    return "int2";
                case MetaDbType.Int32:
                    return "int4";
                case MetaDbType.Int64:
                    return "int8";
                case MetaDbType.Int64AutoInc:
                    // bigserial creates a bigint column whose default calls nextval on an owned
                    // sequence; MapStringToMetaDbType relies on that default to tell it apart from
                    // a plain int8.
                    return "bigserial";
                case MetaDbType.String:
                    return "varchar";
                case MetaDbType.StringFixedLength:
                    return "char";
                case MetaDbType.StringText:
                    return "text";
                case MetaDbType.Trigger:
                    return "trigger";
                default:
                    throw new Exception("DatabasePostgreSQL has no mapping for type: " + type);
            }
        }
        /// <summary>
        /// Reverse of GetTypeName: both the short and the information_schema spelling of each type
        /// are accepted, case-insensitively. Only the type name and, for 64-bit integers,
        /// columnDefault affect the result, and an unknown name throws.
        /// </summary>
        protected override MetaDbType MapStringToMetaDbType(string type, long? stringLength, int? precision, int? scale, object columnDefault)
        {
            switch (type.ToLowerInvariant())
            {
                case "bytea":
                    return MetaDbType.Binary;
                case "bool":
                case "boolean":
                    return MetaDbType.Boolean;
                case "timestamp":
                case "timestamp without time zone":
                    return MetaDbType.DateTime;
                case "decimal":
                case "numeric":
                    return MetaDbType.Decimal;
                case "float8":
                case "double precision":
                    return MetaDbType.Double;
                case "uuid":
                    return MetaDbType.Guid;
                case "int2":
                case "smallint":
                    return MetaDbType.Int16;
                case "int4":
                case "integer":
                    return MetaDbType.Int32;
                case "int8":
                case "bigint":
                    // A bigserial column reports as bigint, so only a nextval default turns it
                    // back into Int64AutoInc.
                    return IsAutoIncColumnDefault(columnDefault)
                        ? MetaDbType.Int64AutoInc
                        : MetaDbType.Int64;
                case "varchar":
                case "character varying":
                    return MetaDbType.String;
                case "char":
                case "character":
                    return MetaDbType.StringFixedLength;
                case "text":
                    return MetaDbType.StringText;
                default:
                    throw new Exception("DatabasePostgreSQL has no mapping for type: " + type);
            }
        }

        private bool IsAutoIncColumnDefault(object columnDefault)
        {
            // True only for a string such as "nextval('t_id_seq'::regclass)"; a null or non-string
            // default returns false.
            return columnDefault is string && ((string)columnDefault).StartsWith("nextval('") && ((string)columnDefault).EndsWith("'::regclass)");
        }

        public override string ParameterPrefix
        {
            get
            {
                return ":";
            }
        }

        protected internal override string GenerateLockTableSQL(MetaTableName tableName, TableLockLevel level)
        {
            // Write maps to EXCLUSIVE; every other level maps to ACCESS EXCLUSIVE, which also
            // blocks plain SELECTs on the table.
            var lockLevel = level == TableLockLevel.Write ? "EXCLUSIVE" : "ACCESS EXCLUSIVE";
            return string.Format("lock table {0} in {1} mode", QuoteTable(tableName), lockLevel);
        }

        public override void RenameColumn(MetaTableName table, string oldColumn, string newColumn)
        {
            Exec(string.Format("ALTER TABLE {0} RENAME COLUMN {1} TO {2}", QuoteTable(table), QuoteColumn(oldColumn), QuoteColumn(newColumn)));
        }
        /// <summary>
        /// If the column has a default, existing NULL rows are first filled with it, so SET NOT
        /// NULL does not fail on them; then the constraint is set or dropped.
        /// </summary>
        public override void AlterNotNullConstraint(MetaTableName table, string column, bool nullable)
        {
            // Builds a fresh MetaTable from the live catalog to read the column's current default,
            // so this costs an introspection round trip.
            var currentDefault = new MetaTable(this, table).Columns[column].DefaultValue;
            if (currentDefault != null)
                using (var x = CreateCommand())
                {
                    x.CommandText = "UPDATE " + QuoteTable(table) + " SET " + QuoteColumn(column) + " = @DV ";
                    x.CreateParameter("DV", currentDefault.DefaultValue);
                    x.CommandText += " WHERE " + QuoteColumn(column) + " IS NULL";
                    x.ExecuteNonQuery();
                }

            // nullable true drops NOT NULL; false sets it.
            var op = nullable ? "DROP" : "SET";
            Exec(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2} NOT NULL", QuoteTable(table), QuoteColumn(column), op));
        }
        public override void AlterDefault(MetaTableName table, string column, MetaDefaultValue defaultValue)
        {
            // A null defaultValue drops the default; otherwise the literal comes from
            // GetDefaultValue.
            string op = defaultValue == null ? "DROP DEFAULT" : "SET DEFAULT " + GetDefaultValue(defaultValue);
            Exec(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2}", QuoteTable(table), QuoteColumn(column), op));
        }
        public override IsolationLevel ReadSnapshotIsolationLevel
        {
            // In PostgreSQL, RepeatableRead gives each transaction one snapshot taken at its first
            // statement, which serves as the snapshot-read level here.
            get { return IsolationLevel.RepeatableRead; }
        }
        public override void ChangeDatabase(string dbName)
        {
            // Dispose is called before the Database key of ConnectionString is replaced with
            // dbName.
            Dispose();
            ConnectionString = SetConnectionStringVariable(ConnectionString, "Database", dbName);
        }
        public override bool DatabaseExists(string databaseName)
        {
            using (var command = CreateCommand())
            {
                // pg_database lists every database in the cluster, so this answers for the server,
                // not just the current database.
                command.CommandText = "select count(*) from pg_catalog.pg_database where datname = " + ParameterPrefix + "database";
                command.CreateParameter("database", databaseName);
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }
        public override void DisableForeignKeys()
        {
            // This defers only constraints declared DEFERRABLE and lasts only until the current
            // transaction ends; GetDefaultDeferability makes foreign keys deferrable by default so
            // they are affected.
            Exec("SET CONSTRAINTS ALL DEFERRED");
        }
        public override void EnableForeignKeys()
        {

        }
        protected override IEnumerable<MetaTableName> GetTablesInternal()
        {
            var tables = new List<MetaTableName>();
            using (var command = CreateCommand())
            {
                // Only ordinary tables in user schemas are returned; views and the two system
                // schemas are excluded.
                command.CommandText = "select table_schema, table_name from information_schema.tables where table_schema != 'pg_catalog' and table_schema != 'information_schema' and table_type = 'BASE TABLE'";
                foreach (DataRow row in command.ExecuteDataTable().Rows)
                {
                    tables.Add(ParseTableName(row["table_schema"], row["table_name"]));
                }
            }
            return tables;

        }

        public override IEnumerable<string> GetSchemas()
        {
            var schemas = new List<string>();
            using (var command = CreateCommand())
            {
                // The '?' escape makes the underscore literal, so only names starting with "pg_"
                // are excluded; for example, "pgdata" is kept.
                command.CommandText = "select schema_name from information_schema.schemata where not (schema_name like 'pg?_%' escape '?') and schema_name != 'information_schema'";
                foreach (DataRow row in command.ExecuteDataTable().Rows)
                {
                    // The default schema "public" is also left out of the result.
                    if ((string)row["schema_name"] != DefaultSchema)
                        schemas.Add((string)row["schema_name"]);
                }
            }
            return schemas;
        }
        /// <summary>
        /// Returns one row per column of each foreign key. Referencing and referenced columns are
        /// paired by position_in_unique_constraint = ordinal_position, so the columns of a
        /// composite key line up. A null table returns the keys of every table.
        /// </summary>
        protected override DataTable GetForeignKeyDataTable(MetaTableName table)
        {
            using (var command = CreateCommand())
            {
                command.CommandText = @"select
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
                if (table != null)
                {
                    command.CommandText += " where kcuf.table_schema = @schema";
                    command.CreateParameter("schema", Schema(table));
                    command.CommandText += " and kcuf.table_name = @table";
                    command.CreateParameter("table", table.Name);
                }
                var dt = command.ExecuteDataTable();
                return dt;
            }
        }

        /// <summary>
        /// Strips PostgreSQL's cast suffixes from catalog default text before handing the remainder
        /// to the base translation.
        /// </summary>
        protected override MetaDefaultValue TranslateDatabaseDefaultToMetaDefaultValue(MetaColumnType columnType, object value)
        {
            var strVal = value as string;
            if (columnType == MetaColumnType.DateTime && strVal == "timezone('utc'::text, now())")
                return MetaDefaultValue.CurrentDateTime;
            // For example "42::bigint" becomes "42".
            if (value is string && strVal.EndsWith("::bigint"))
                value = strVal.Substring(0, strVal.Length - "::bigint".Length);
            if (value is string && strVal.EndsWith("::timestamp without time zone"))
                value = strVal.Substring(0, strVal.Length - "::timestamp without time zone".Length);
            // For "'abc'::character varying" (24 characters), Substring(1, 24 - 20 - 1) gives abc;
            // doubled quotes are then collapsed back to one.
            if (value is string && strVal.StartsWith("'") && strVal.EndsWith("'::character varying"))
                return new MetaDefaultValue(MetaDefaultValueType.String, strVal.Substring(1, strVal.Length - "'::character varying".Length - 1).Replace("''", "'"));
            if (value is string && strVal.StartsWith("'") && strVal.EndsWith("'::text"))
                return new MetaDefaultValue(MetaDefaultValueType.String, strVal.Substring(1, strVal.Length - "'::text".Length - 1).Replace("''", "'"));
            return base.TranslateDatabaseDefaultToMetaDefaultValue(columnType, value);
        }

        /// <summary>
        /// Creates a view with one row for each node and each of its ancestors, itself included.
        /// InnerAncestors walks down from root rows, whose parent is null, and numbers each node's
        /// depth. Ancestors then climbs one parent per step, lowering the depth until it reaches 0.
        /// For A → B → C, C gets the rows (C,C,2), (C,B,1) and (C,A,0). Rows not reachable from a
        /// root never appear.
        /// </summary>
        public override void CreateRecursiveView(MetaTableName table, string idColumn, string parentColumn, MetaTableName ancestorView, string descendantColumn, string ancestorColumn, string depthColumn)
        {
            var sql = string.Format(@"
                CREATE VIEW {3} AS

                WITH RECURSIVE

                InnerAncestors ({4}, {5}, {6})
                AS
                (
                    select {1}, {1}, 0 from {0}
                    where {2} is null

                    union all
                    
                    select {0}.{1}, {0}.{1}, {6} + 1
                    from InnerAncestors
                    inner join {0} on InnerAncestors.{4} = {0}.{2}
                ),

                Ancestors ({4}, {5}, {6})
                AS
                (
                    select {4}, {5}, {6} from InnerAncestors

                    union all

                    select Ancestors.{4}, {0}.{2}, {6} - 1
                    from Ancestors
                    inner join {0} on Ancestors.{5} = {0}.{1}
                    where {6} > 0
                )

                SELECT * FROM Ancestors
            ", QuoteTable(table), QuoteColumn(idColumn), QuoteColumn(parentColumn), QuoteTable(ancestorView), QuoteColumn(descendantColumn), QuoteColumn(ancestorColumn), QuoteColumn(depthColumn));
            Exec(sql);
        }
        /// <summary>
        /// Lists only non-unique, non-primary indexes of the table. For each index, indkey holds
        /// the attribute numbers of its key columns in key order, and each number is resolved to a
        /// column name by a separate query, so the cost is one query per key column.
        /// </summary>
        public override IEnumerable<MetaIndex> GetIndexes(MetaTableName tableName)
        {
            var indexes = new List<MetaIndex>();
            using (var command = CreateCommand())
            {
                command.CommandText = @"SELECT nspname, relname, indkey
					  FROM pg_class, pg_index, pg_namespace
					  WHERE pg_class.oid = pg_index.indexrelid
  	                    AND pg_namespace.oid = pg_class.relnamespace
					    AND pg_class.oid IN (
						SELECT indexrelid
						  FROM pg_index, pg_class, pg_namespace
						 WHERE pg_class.relname=@tableName
                           AND pg_namespace.nspname=@schemaName
	                       AND pg_namespace.oid = pg_class.relnamespace
						   AND pg_class.oid=pg_index.indrelid
						   AND indisunique != 't'
						   AND indisprimary != 't')";
                command.CreateParameter("tableName", tableName.Name);
                command.CreateParameter("schemaName", Schema(tableName));
                foreach (DataRow row in command.ExecuteDataTable().Rows)
                {
                    var columns = new List<string>();
                    // indkey is read as a short[] of attnum values, one per key column.
                    foreach (short ind in (short[])row["indkey"])
                    {
                        using (var colCommand = CreateCommand())
                        {
                            colCommand.CommandText = @"SELECT pg_attribute.attname as colname
							        FROM pg_namespace, pg_class, pg_attribute
								   WHERE pg_namespace.oid = pg_class.relnamespace
								     AND pg_attribute.attrelid = pg_class.oid
								     AND pg_class.relname = @tableName
								     AND pg_namespace.nspname = @schemaName
								     AND pg_attribute.attnum = @ind";
                            colCommand.CreateParameter("tableName", tableName.Name);
                            colCommand.CreateParameter("schemaName", Schema(tableName));
                            colCommand.CreateParameter("ind", ind);
                            columns.Add((string)colCommand.ExecuteScalar());
                        }
                    }
                    var index = new MetaIndex(columns);
                    index.IndexName = (string)row["relname"];
                    indexes.Add(index);
                }
            }
            return indexes;
        }

        /// <summary>
        /// Walks the InnerException chain; the first PostgresException found decides, so a
        /// serialization failure wrapped in other exceptions still returns true. A chain with none
        /// returns false.
        /// </summary>
        public override bool ExceptionRequiresTransactionRetry(Exception exception)
        {
            if (exception == null)
                throw new ArgumentException("Cannot pass a null exception to Database.ExceptionRequiresTransactionRetry.", "exception");

            var npgsqlEx = exception as Npgsql.PostgresException;
            if (npgsqlEx != null)
                return npgsqlEx.SqlState == "40001"; // Serialization Failure

            return exception.InnerException != null && ExceptionRequiresTransactionRetry(exception.InnerException);
        }
        public override string SampleConnectionString
        {
            // Yields "Server=;Database=;User ID=;Password=;Port=5432", the template of keys this
            // class expects.
            get { return BuildConnectionString("", "", "", "", 5432); }
        }
        public override MetaForeignKeyDeferrability GetDefaultDeferability(MetaForeignKeyDeferrability requestedDeferrability)
        {
            // Default is resolved to DeferrableInitiallyImmediate, so foreign keys are checked per
            // statement but can still be deferred by DisableForeignKeys; any explicit choice is
            // returned unchanged.
            return requestedDeferrability == MetaForeignKeyDeferrability.Default
                ? MetaForeignKeyDeferrability.DeferrableInitiallyImmediate
                : requestedDeferrability;
        }
        public override string LengthFunction
        {
            // char_length counts characters, not bytes, for the multibyte strings PostgreSQL can
            // store.
            get { return "char_length"; }
        }

        /// <summary>
        /// A PostgreSQL trigger must call a function, so a plpgsql wrapper around trigger.Body is
        /// created first and the trigger then executes it for each row.
        /// </summary>
        public override void CreateTrigger(MetaTrigger trigger)
        {
            if (trigger.Timing == DatabaseTriggerTiming.None || trigger.Event == DatabaseTriggerEvent.None)
                throw new Exception("Trigger type not specified.");

            var function = GetTriggerFunction(trigger);
            function.Create(this);

            var sql = new[]
                {
                    "CREATE TRIGGER " + trigger.TriggerName(),
                    trigger.Timing + " " + trigger.Event + " ON " + trigger.TableName(this),
                    "FOR EACH ROW",
                    "EXECUTE PROCEDURE " + QuoteTable(function.Name) + "();"
                };

            Exec(sql);
        }
        /// <summary>
        /// The wrapper function lives in the trigger table's schema; the body is enclosed in
        /// BEGIN/END to form a plpgsql block, and the return type maps to "trigger".
        /// </summary>
        private static MetaFunction GetTriggerFunction(MetaTrigger trigger)
        {
            return new MetaFunction()
            {
                Name = new MetaTableName(trigger.Table.Schema, trigger.TriggerFunctionName()),
                Language = "plpgsql",
                ReturnType = MetaDbType.Trigger,
                SqlBody = "BEGIN" + Environment.NewLine + trigger.Body + Environment.NewLine + "END",
            };
        }

        /// <summary>
        /// The trigger is dropped before its function, because PostgreSQL refuses to drop a
        /// function that a trigger still depends on.
        /// </summary>
        public override void DeleteTrigger(MetaTrigger trigger)
        {
            Exec(new[]
                {
                    "DROP TRIGGER IF EXISTS " + trigger.TriggerName() + " ON " + trigger.TableName(this) + ";",
                });

            GetTriggerFunction(trigger).Delete(this);
        }

        public string GetDropFunctionSql(MetaFunction proc)
        {
            // Uses only the function's unqualified name plus its argument list, since PostgreSQL
            // identifies a function by name and argument types.
            return "DROP FUNCTION IF EXISTS " + QuoteColumn(proc.Name.Name) + " (" + string.Join(",", proc.Arguments) + ")";
        }
        /// <summary>
        /// The body goes inside a single-quoted literal, so its quotes are doubled: 'x' becomes
        /// ''x''. OR REPLACE lets a repeated call update an existing function with the same
        /// signature.
        /// </summary>
        public override void CreateFunction(MetaFunction metaFunction)
        {
            Exec(new[]
            {
                "CREATE OR REPLACE FUNCTION " + QuoteTable(metaFunction.Name) + "(" + metaFunction.GetArgList(this) + ")",
                "RETURNS " + GetTypeName(metaFunction.ReturnType) + " AS '",
                metaFunction.SqlBody.Replace("'", "''"),
                "' LANGUAGE '" + metaFunction.Language + "' VOLATILE"
            });
        }
        public override void DropFunction(MetaFunction metaFunction)
        {
            Exec(new[]
            {
                "DROP FUNCTION IF EXISTS " + QuoteTable(metaFunction.Name) + "(" + metaFunction.GetArgList (this) + ")",
            });
        }
        /// <summary>
        /// Reads user functions from pg_proc, skipping system schemas, functions returning trigger,
        /// and those with a probin entry. Type oids are resolved through a map loaded once per
        /// call. Any return or argument type outside MapStringToMetaDbType's list throws and aborts
        /// the whole listing.
        /// </summary>
        public override IEnumerable<MetaFunction> GetFunctions()
        {
            var typeMap = GetDbTypeMap();

            string query =
                "SELECT proname, proallargtypes, proargmodes, proargnames, prosrc, proargtypes, pronargs, lanname, prorettype" +
                " FROM pg_proc INNER JOIN pg_language ON pg_proc.prolang = pg_language.oid" +
                " WHERE pronamespace not in (SELECT oid FROM pg_namespace WHERE nspname = 'pg_catalog' or nspname = 'information_schema')" +
                " AND prorettype != (SELECT oid FROM pg_type WHERE typname = 'trigger')" +
                " AND probin IS NULL";

            var result = new List<MetaFunction>();
            using (var command = CreateCommand(query))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The schema is left null, so each function is named without its
                        // namespace.
                        var metaName = new MetaTableName(null, reader.GetString(reader.GetOrdinal("proname")));
                        var sqlBody = reader.GetString(reader.GetOrdinal("prosrc"));
                        MetaFunction metaFunction = new MetaFunction();
                        metaFunction.Name = metaName;
                        metaFunction.SqlBody = sqlBody;
                        metaFunction.Language = reader.GetString(reader.GetOrdinal("lanname"));
                        long retType = Convert.ToInt64(reader.GetValue(reader.GetOrdinal("prorettype")));
                        metaFunction.ReturnType = MapStringToMetaDbType(typeMap[retType], null, null, null, null);
                        var numArguments = reader.GetInt16(reader.GetOrdinal("pronargs"));

                        // proallargtypes is null when every argument is IN; the IN-only
                        // proargtypes is used instead, rendered to text, split on spaces and
                        // parsed back to oids.
                        var oTypes = reader.GetValue(reader.GetOrdinal("proallargtypes"));
                        long[] allArgTypes;
                        if (oTypes is DBNull)
                        {
                            string strTypes = string.Join(" ", ((System.Collections.IEnumerable)reader.GetValue(reader.GetOrdinal("proargtypes"))).Cast<object>());
                            if(string.IsNullOrEmpty(strTypes))
                            allArgTypes = new long[0];
                            else
                            {
                              string[] stypes = strTypes.Split(' ');
                            allArgTypes = stypes.Select(s => Convert.ToInt64(s)).ToArray();
                            }
                        }
                        else
                        {
                            allArgTypes = ((System.Collections.IEnumerable)oTypes).Cast<object>().Select(Convert.ToInt64).ToArray();
                        }
                        var types = allArgTypes.Select(i => MapStringToMetaDbType(typeMap[i], null, null, null, null)).ToArray();

                        var modes = reader.GetValue(reader.GetOrdinal("proargmodes"));
                        string[] modesStr;
                        if (modes is DBNull)
                        {
                            // A null proargmodes means every argument is IN, so pronargs "i" modes
                            // are generated.
                            modesStr = Enumerable.Repeat("i", numArguments).ToArray();
                        }
                        else
                        {
                            modesStr = ((System.Collections.IEnumerable)modes).Cast<object>().Select(m => m.ToString()).ToArray();
                        }
                        var argModes = modesStr.Select(ParseArgMode).ToArray();

                        var names = reader.GetValue(reader.GetOrdinal("proargnames"));
                        // Functions without argument names get pronargs empty strings, keeping the
                        // three arrays the same length for InitArguments.
                        if (names is DBNull) names = Enumerable.Repeat(string.Empty, numArguments).ToArray();
                        var args = (string[])names;
                        metaFunction.InitArguments(types, argModes, args);
                        result.Add(metaFunction);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads every pg_type row into an oid-to-name map; a duplicate oid would make Add throw.
        /// </summary>
        private Dictionary<long, string> GetDbTypeMap()
        {
            var typeMap = new Dictionary<long, string>();
            using (var command = CreateCommand("SELECT oid,typname from pg_type"))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long oid = Convert.ToInt64(reader.GetValue(0));
                        var typeName = reader.GetString(1);
                        typeMap.Add(oid, typeName);
                    }
                }
            }
            return typeMap;
        }

        /// <summary>
        /// Decodes pg_proc's one-letter argument modes; any other letter throws ArgumentException.
        /// </summary>
        private static MetaFunctionArgMode ParseArgMode(string c)
        {
            switch (c)
            {
                case "i":
                    return MetaFunctionArgMode.In;
                case "o":
                    return MetaFunctionArgMode.Out;
                case "b":
                    return MetaFunctionArgMode.InOut;
                case "v":
                    return MetaFunctionArgMode.Variadic;
                default:
                    throw new ArgumentException("Unknown argument mode '" + c + "'");
            }
        }

        public override int MaxIdentifierLength
        {
            // 63 is PostgreSQL's default identifier limit; longer names are truncated by the
            // server.
            get { return 63; }
        }

        public override void AfterAutoIncPrimaryKeyChange(MetaTableName table)
        {
            if (!PrimaryKeyIsAutoInc(table))
                return;

            SetSequenceForAutoIncPrimaryKey(table);
        }

        /// <summary>
        /// For each auto-increment primary key column, restarts its sequence just past the highest
        /// stored key, so the next insert does not collide with rows that were copied in; for
        /// example, a max id of 41 gives RESTART WITH 42.
        /// </summary>
        protected virtual void SetSequenceForAutoIncPrimaryKey(MetaTableName table)
        {
            var metaTable = new MetaTable(this, table);
            var autoIncPrimaryKeyColumns = metaTable.Columns.Where(c => metaTable.PrimaryKey.Columns.Contains(c.Name) && c.Type.IsAutoIncType).ToList();

            foreach (var col in autoIncPrimaryKeyColumns)
            {
                long maxOldKey;
                using (var command = CreateCommand())
                {
                    command.CommandText = string.Format("select {0} from {1} order by {0} desc limit 1", QuoteColumn(col.Name), QuoteTable(table));
                    var o = command.ExecuteScalar();
                    // An empty table returns null, and any non-long value also becomes 0, so such
                    // columns are skipped by the check below.
                    maxOldKey = o as long? ?? 0;
                }
                if (maxOldKey < 1)
                    continue;

                string seqName;

                using (var command = CreateCommand())
                {
                    // The pattern pulls the sequence name out of the column default, e.g.
                    // "nextval('t_id_seq'::regclass)" yields t_id_seq.
                    command.CommandText = "SELECT SUBSTRING(column_default FROM 'nextval\\(''([^'')]+)''') from information_schema.columns where table_schema = @schema and table_name = @table and column_name = @column;";
                    command.CreateParameter("schema", Schema(table));
                    command.CreateParameter("table", table.Name);
                    command.CreateParameter("column", col.Name);
                    seqName = command.ExecuteScalar() as string;
                }

                using (var command = CreateCommand())
                {
                    // The sequence name is inserted as returned by the catalog, without further
                    // quoting.
                    command.CommandText = string.Format("ALTER SEQUENCE {0} RESTART WITH {1}", seqName, maxOldKey + 1);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
