/*
 * Adapts the shared Database base class to SQL Server. It supplies T-SQL type names, default-value
 * literals, bracket quoting and catalog queries, and adds the extra steps SQL Server needs for
 * some schema changes. Catalog reads go through CreateCommand against sys.* and information_schema
 * views, and DDL goes through Exec. Several overrides call the base method and then adjust the
 * result or act around it, as GetColumns, DropColumn and
 * TranslateDatabaseDefaultToMetaDefaultValue do. Unique constraints that cover a nullable column
 * become filtered unique indexes instead of table constraints, so creating, dropping, listing and
 * comparing them all branch on ConstraintHasNullableFields.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Pleasant.Extensions;

namespace MelveTec
{	
	public class DatabaseMSSQL : Database
	{
		/// <summary>
		/// Returned by DatabaseType; usable wherever the SQL Server flavour must be identified
		/// without an instance.
		/// </summary>
		public const string DatabaseTypeName = "MSSQL";
		protected internal DatabaseMSSQL(string connectionString)
		{
			// Stored exactly as given; nothing is parsed or checked here.
			_ConnectionString = connectionString;
		}

		public override string DatabaseType
		{
			get { return DatabaseTypeName; }
		}

		public override void CreateDatabase(string dbName)
		{
			// The base call creates the database first; both ALTERs below need it to exist.
			base.CreateDatabase(dbName);

			// QuoteColumn is used to bracket the database name. ALLOW_SNAPSHOT_ISOLATION lets
			// transactions request snapshot isolation, and AUTO_CLOSE OFF keeps the database open
			// after its last connection closes.
			Exec("ALTER DATABASE " + QuoteColumn(dbName) + " SET ALLOW_SNAPSHOT_ISOLATION ON");
			Exec("ALTER DATABASE " + QuoteColumn(dbName) + " SET AUTO_CLOSE OFF WITH NO_WAIT");

			using(var command = CreateCommand())
			{
				// DATABASEPROPERTYEX returns NULL while the property is not yet readable, which is
				// what the loop below waits through.
				command.CommandText = string.Format("SELECT DATABASEPROPERTYEX({0}, {1})", command.Parameter(dbName), command.Parameter("Collation"));
				
				// Sometimes the collation isn't immediately available, so we loop for a bit
				while(true)
				{
					var collation = command.ExecuteScalar();
                    // The loop ends only when a real value comes back, checking every 100 ms; no
                    // attempt count or time limit is applied.
                    if (collation != null && !(collation is System.DBNull)) break;
					Thread.Sleep(100);
				}
			}
		}

		public override void ApplyStructure(IDatabaseStructure structure, bool dropObsolete = true)
		{
			using (var command = CreateCommand())
			{
				// Connection.Database is the catalog the current connection points at.
				command.CommandText = "SELECT snapshot_isolation_state_desc FROM sys.databases WHERE name=" + command.Parameter(Connection.Database);
				// Single() throws unless exactly one row matches, so the current database must
				// appear in sys.databases under that name.
				var snapshotDefault = command.ExecuteDataTable().Select().Single()["snapshot_isolation_state_desc"].ToString();
				// Any state other than ON, including OFF or a transitional state, leads to the
				// ALTER.
				if (snapshotDefault != "ON")
				{
					Exec("ALTER DATABASE " + QuoteColumn(Connection.Database) + " SET ALLOW_SNAPSHOT_ISOLATION ON");
				}
			}

			// The structure is applied only after snapshot isolation has been enabled.
			base.ApplyStructure(structure, dropObsolete);
		}

		protected override void SetNHibernateProperties(Dictionary<string, string> properties)
		{
			base.SetNHibernateProperties(properties);

			// Dictionary.Add throws on a duplicate key, so the base method must not already have
			// set "dialect" or "connection.driver_class".
			properties.Add("dialect", "MelveTec.Dialects.MsSql2005Dialect, MelveTec");
			properties.Add("connection.driver_class", "NHibernate.Driver.SqlClientDriver");
		}

		public static string BuildConnectionString(string server, string database, string user, string password)
		{
			// Values are joined as given. For example, server "db1", database "app", user "u" and
			// password "p" give "Data Source=db1;Initial Catalog=app;User Id=u;Password=p".
			return "Data Source=" + server + ";Initial Catalog=" + database + ";User Id=" + user + ";Password=" + password;
		}

		public override System.Data.Common.DbConnection CreateConnection()
		{
			// The connection is returned unopened; opening and disposing it is up to the caller.
			System.Data.Common.DbConnection connection = new System.Data.SqlClient.SqlConnection();
			connection.ConnectionString = ConnectionString;
			
			return connection;
		}

		public override System.Data.Common.DbDataAdapter CreateAdapter()
		{
			// Returned without commands; the caller must assign select or update commands before
			// use.
			return new System.Data.SqlClient.SqlDataAdapter();
		}

		public override string DefaultSchema
		{
			// GetSchemas leaves this schema out of its result.
			get { return "dbo"; }
		}

		public override string GetDefaultValue(MetaDefaultValue value)
		{
			// Produces the literal text placed after DEFAULT, as AlterDefault does when it builds
			// a default constraint.
			switch (value.Type)
			{
				case MetaDefaultValueType.Boolean:
					// bit columns take 1 or 0, not true or false.
					return ((bool) value.DefaultValue) ? "1" : "0";
				case MetaDefaultValueType.Integer:
				case MetaDefaultValueType.Double:
				case MetaDefaultValueType.Decimal:
					// The invariant culture keeps '.' as the decimal separator, so 1.5 is written
					// as "1.5" under every locale.
					return System.Convert.ToString(value.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
				case MetaDefaultValueType.Programmatic:
					// Programmatic defaults are emitted verbatim as SQL.
					return value.DefaultValue.ToString();
				case MetaDefaultValueType.DateTime:
					// Milliseconds are dropped and the text is wrapped in single quotes as a
					// string literal.
					return "'" + ((System.DateTime)value.DefaultValue).ToLessAmbiguousStringWithoutMilliseconds() + "'";
				case MetaDefaultValueType.CurrentDateTime:
					// TranslateDatabaseDefaultToMetaDefaultValue maps the stored form
					// "(getutcdate())" back to CurrentDateTime.
					return "GETUTCDATE()";
				case MetaDefaultValueType.String:
					// Embedded quotes are doubled, so it's becomes 'it''s'.
					return "'" + value.DefaultValue.ToString().Replace("'", "''") + "'";
				default:
					throw new System.NotImplementedException("DatabaseMSSQL.GetDefaultValue does not support value type: " + value.Type);
			}
		}

		public override string GetTypeName(MetaDbType type)
		{
			// Mostly the reverse of MapStringToMetaDbType, with some asymmetries. Byte and Single
			// are read but have no mapping here and throw. Int64AutoInc is read back as bigint and
			// only restored by GetColumns.
			switch (type)
			{
				case MetaDbType.Binary: return "image";
				case MetaDbType.Boolean: return "bit";
				case MetaDbType.DateTime: return "datetime";
				case MetaDbType.Decimal: return "decimal";
				// float(53) is the only float precision MapStringToMetaDbType accepts, so Double
				// round-trips.
				case MetaDbType.Double: return "float(53)";
				case MetaDbType.Guid: return "uniqueidentifier";
				case MetaDbType.Int16: return "smallint";
				case MetaDbType.Int32: return "int";
				case MetaDbType.Int64: return "bigint";
				case MetaDbType.Int64AutoInc: return "bigint identity";
				case MetaDbType.String: return "nvarchar";
				case MetaDbType.StringFixedLength: return "nchar";
				// nvarchar(max) is read back as StringText because its reported length is -1.
				case MetaDbType.StringText: return "nvarchar(max)";
				default: throw new System.Exception("DatabaseMSSQL has no mapping for type: " + type);
			}
		}

		protected override MetaDbType MapStringToMetaDbType(string type, long? stringLength, int? precision, int? scale, object columnDefault)
		{
			// Lower-casing lets catalog spellings such as "NVARCHAR" match. Several types collapse
			// into one MetaDbType; for example, image, binary and varbinary all become Binary.
			switch (type.ToLowerInvariant())
			{
				case "image":
					return MetaDbType.Binary;
				case "binary":
					return MetaDbType.Binary;
				case "varbinary":
					return MetaDbType.Binary;
				case "bit":
					return MetaDbType.Boolean;
				case "tinyint":
					return MetaDbType.Byte;
				case "datetime":
					return MetaDbType.DateTime;
				case "smalldatetime":
					return MetaDbType.DateTime;
				case "decimal":
					return MetaDbType.Decimal;
				case "numeric":
					return MetaDbType.Decimal;
                case "money":
                    return MetaDbType.Decimal;
                case "real":
					return MetaDbType.Single;
				case "float":
                    // Any other precision, or none, throws.
                    if (precision.HasValue && precision.Value == 53) return MetaDbType.Double;
                    else throw new System.Exception("DatabaseMSSQL has no mapping for float with precision: " + precision);
				case "uniqueidentifier":
					return MetaDbType.Guid;
				case "smallint":
					return MetaDbType.Int16;
				case "int":
					return MetaDbType.Int32;
				case "bigint":
					return MetaDbType.Int64;
				case "nvarchar":
				case "varchar":
					// The catalog reports the maximum length of a (max) column as -1, so
					// varchar(max) and nvarchar(max) become StringText. Other lengths become
					// String, and non-Unicode varchar is treated like nvarchar.
					if(stringLength == -1L)
						return MetaDbType.StringText;
					return MetaDbType.String;
				case "nchar":
					return MetaDbType.StringFixedLength;
                case "char":
                    return MetaDbType.StringFixedLength;
                case "ntext":
					return MetaDbType.StringText;
                case "text":
                    return MetaDbType.StringText;
                default:
					// Any unlisted type name, such as xml, throws.
					throw new System.Exception("DatabaseMSSQL has no mapping for type: " + type);
			}
		}

		public override string ParameterPrefix
		{
			// DatabaseExists builds its parameter placeholder from this prefix.
			get { return "@"; }
		}

        protected internal override string GenerateLockTableSQL(MetaTableName tableName, TableLockLevel level)
        {
            // TableLockLevel.Write selects TABLOCK and every other level selects TABLOCKX.
            string lockParameters = level == TableLockLevel.Write ? "TABLOCK" : "TABLOCKX";
            // TOP 1 reads a single row just to take the lock. HOLDLOCK keeps the lock until the
            // surrounding transaction ends, so the lock lasts only inside a transaction.
            return string.Format("SELECT TOP 1 * FROM {0} WITH ({1}, HOLDLOCK)", QuoteTable(tableName), lockParameters);
        }

        public override void RenameColumn(MetaTableName table, string oldColumn, string newColumn)
		{
			using (var command = CreateCommand())
			{
				// sp_rename takes the quoted table plus quoted column as the old name. The new
				// name is passed bare because sp_rename stores it literally, so brackets would
				// become part of the name.
				command.CommandText = "EXEC sp_rename @oldTableSchemaColumn, @newColumn, 'COLUMN'";
				command.CreateParameter("oldTableSchemaColumn", QuoteTable(table) + "." + QuoteColumn(oldColumn));
				command.CreateParameter("newColumn", newColumn);
				command.ExecuteNonQuery();
			}
		}

		public override void RenameTable(MetaTableName oldName, MetaTableName newName)
		{
			// sp_rename changes only the name part, which is why newName.Name is passed unquoted
			// and the schema must match.
			if(oldName.Schema != newName.Schema)
				throw new System.NotImplementedException("We don't support changing table schemas through renames due to an MSSQL limitation.");

			using (var command = CreateCommand())
			{
				command.CommandText = "EXEC sp_rename @oldTableSchema, @newTable";
				command.CreateParameter("oldTableSchema", QuoteTable(oldName));
				command.CreateParameter("newTable", newName.Name);
				command.ExecuteNonQuery();
			}
		}

	    public override void AlterNotNullConstraint(MetaTableName table, string column, bool nullable)
	    {
			//The default value must first be set since all columns will become NOT NULL.
            var tableStructure = new MetaTable(this, table);
            // Existing NULLs are filled with the column default before the ALTER; otherwise SQL
            // Server would reject NOT NULL on a column that still holds NULLs. The fill runs
            // whenever a default exists, including when nullable is true.
            if(tableStructure.Columns[column].DefaultValue != null)
            {
                using(EnhancedCommand command = CreateCommand())
                {
                    command.CommandText = "UPDATE " + QuoteTable(table) + " SET " + QuoteColumn(column) + " = @DV ";
                    command.CreateParameter("DV", tableStructure.Columns[column].DefaultValue.DefaultValue);
                    command.CommandText += " WHERE " + QuoteColumn(column) + " IS NULL";
                    command.ExecuteNonQuery();
                }
            }

            // SQL Server refuses ALTER COLUMN on a column an index uses, so these indexes are
            // dropped and then recreated at the end. ToList fixes the set before any drop happens.
            var indexes = GetIndexes(table).Where(i => i.Columns.Contains(column)).ToList();
            indexes.ForEach(i=>DropIndex(table, i));

            // ALTER COLUMN must restate the full type, so the current type is read back and reused
            // unchanged.
            var columns = GetColumns(table);
            var nullableString = nullable ? "NULL" : "NOT NULL";
        
            Exec(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2} {3}", QuoteTable(table), QuoteColumn(column), columns[column].Type.SqlDefinition(this), nullableString));
            // If the ALTER throws, this line is never reached and the dropped indexes stay
            // dropped.
            indexes.ForEach(i => CreateIndex(table, i));
	    }

		public override void AlterDefault(MetaTableName table, string column, MetaDefaultValue defaultValue)
		{
			using(EnhancedCommand command = CreateCommand())
			{
				// Default constraints are named objects. The current one for this column is looked
				// up by the quoted table name passed to object_id.
				command.CommandText = string.Format("select name from sys.default_constraints where parent_object_id = object_id({0}) and col_name(parent_object_id, parent_column_id) = {1}",
					command.Parameter(QuoteTable(table)), command.Parameter(column));
				
				var name = command.ExecuteScalar();
				// ExecuteScalar gives null when no constraint exists; DBNull is checked as well.
				if (name != null && name != System.DBNull.Value)
				{
					Exec("ALTER TABLE " + QuoteTable(table) + " DROP CONSTRAINT " + QuoteColumn((string)name));
				}
			}

			// A null defaultValue only removes the existing default.
			if (defaultValue != null)
			{
				// The name is DF_ followed by 32 hex digits from a new GUID, so each call adds a
				// distinct name of 35 characters, well under MaxIdentifierLength.
				Exec("ALTER TABLE " + QuoteTable(table) + " ADD CONSTRAINT DF_" + System.Guid.NewGuid().ToString().Replace("-", "") +
					" DEFAULT " + GetDefaultValue(defaultValue) + " FOR " + QuoteColumn(column));
			}
		}

		public override string QuoteColumn(string column)
		{
			// Closing brackets are doubled, so a]b becomes [a]]b]. The same method brackets
			// database, index and constraint names.
			return "[" + column.Replace("]", "]]") + "]";
		}

		public override void ChangeDatabase(string dbName)
		{
			//Once again ADO.NET will not let us set new database names without making a new connection
			this.Dispose();
			// The catalog is changed by rewriting Initial Catalog in the connection string rather
			// than on an open connection.
			ConnectionString = Database.SetConnectionStringVariable(ConnectionString, "Initial Catalog", dbName);
		}

		public override bool DatabaseExists(string databaseName)
		{
			using(var command = CreateCommand())
			{
				// Yields "@database", matching the name given to CreateParameter below.
				command.CommandText = "select count(*) from sys.databases where name = " + ParameterPrefix + "database";
				command.CreateParameter("database", databaseName);
				// count(*) is converted to Int64, and any positive count means the database
				// exists.
				return System.Convert.ToInt64(command.ExecuteScalar()) > 0L;
			}
		}

		public override void DisableForeignKeys()
		{
			foreach(var table in GetTables())
			{
				// NOCHECK CONSTRAINT ALL also turns off check constraints, not just foreign keys,
				// on every table GetTables returns.
				Exec("ALTER TABLE " + QuoteTable(table) + " NOCHECK CONSTRAINT ALL");
			}
		}

		public override void EnableForeignKeys()
		{
			foreach (var table in GetTables())
			{
				// Without WITH CHECK, re-enabling does not validate rows written while checks were
				// off.
				Exec("ALTER TABLE " + QuoteTable(table) + " CHECK CONSTRAINT ALL");
			}
		}

		protected override IEnumerable<MetaTableName> GetTablesInternal()
		{
			List<MetaTableName> tables = new List<MetaTableName>();

			using(var command = CreateCommand())
			{
				// Views are excluded, as are the two diagram support tables dtproperties and
				// sysdiagrams.
				command.CommandText = "select * from information_schema.tables where table_type = 'BASE TABLE' and table_name != 'dtproperties' and table_name != 'sysdiagrams'";
				foreach(System.Data.DataRow row in command.ExecuteDataTable().Rows)
				{
					tables.Add(ParseTableName(row["table_schema"], row["table_name"]));
				}
			}

			return tables;
		}

		public override IEnumerable<string> GetSchemas()
		{
			var schemas = new List<string>();

			using(var command = CreateCommand())
			{
			    // [_] makes the underscore literal, because _ is a one-character wildcard in LIKE.
			    // Without it, 'db_%' would also match "dbo" and any schema starting with "db"
			    // followed by one or more characters.
			    command.CommandText = "select schema_name from information_schema.schemata " +
			                          "where schema_name not like ('db[_]%') " +
			                          "and schema_name != 'information_schema' " +
                                      "and schema_name != 'guest' " +
                                      "and schema_name != 'sys'";
				foreach(System.Data.DataRow row in command.ExecuteDataTable().Rows)
				{
					//If the default schema is 'something', then 'something' will appear as a standard schema
					if ((string)row["schema_name"] != DefaultSchema)
						schemas.Add((string)row["schema_name"]);
				}
			}

			return schemas;
		}

		protected override DataTable GetForeignKeyDataTable(MetaTableName table)
		{
			using(var command = CreateCommand())
			{
				// Returns one row per column pair of each foreign key. Pairing on ordinal_position
				// matches a multi-column key column by column, so a two-column key gives two rows.
				command.CommandText =  @"select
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
                      inner join information_schema.key_column_usage kcup on rc.unique_constraint_schema = kcup.constraint_schema and rc.unique_constraint_name = kcup.constraint_name and kcuf.ordinal_position = kcup.ordinal_position";
				// A null table returns the foreign keys of the whole database.
				if(table != null)
				{
					command.CommandText += " where kcuf.table_schema = @schema";
					command.CreateParameter("schema", Schema(table));
					command.CommandText += " and kcuf.table_name = @table";
					command.CreateParameter("table", table.Name);
				}
				return command.ExecuteDataTable();
			}
		}

    	protected override MetaDefaultValue TranslateDatabaseDefaultToMetaDefaultValue(MetaColumnType columnType, object value)
    	{
            // SQL Server stores a default as text wrapped in parentheses, such as ((0)), ('abc')
            // or (getutcdate()). This method strips those layers according to the column type and
            // hands the remainder to the base class.
            if(value == null || value == System.DBNull.Value)
                return null;


			if (!( value is string))
				throw new System.Exception("DatabaseMSSQL assumed incorrectly that all defaults were strings.");

    		var valueString = value as string;

			// An explicit NULL default counts as having no default.
			if (valueString == "(NULL)")
                return null;

			if(columnType == MetaColumnType.DateTime && valueString == "(getutcdate())")
				return MetaDefaultValue.CurrentDateTime;

			// The database trims off a lot of the chars, and who knows what they all mean.
			// We just need to kill a lot of the chars, but numbers, bool, and datetime are difficult to parse.

			if((columnType.IsIntegerType || columnType == MetaColumnType.Boolean || columnType == MetaColumnType.Double ||
				columnType == MetaColumnType.Single || columnType.IsDecimalType))
			{
				// Removes two parentheses from each end only when both ends carry them, so "((5))"
				// becomes "5".
				if(valueString.StartsWith("((") && valueString.EndsWith("))"))
					valueString = valueString.Substring(2, valueString.Length - 4);
			}
			if (columnType.IsIntegerType || columnType == MetaColumnType.Boolean)
            {
                // A further single layer is removed for integers and booleans. For example,
                // "(((1)))" becomes "(1)" above and then "1" here.
                if (valueString.StartsWith("(") && valueString.EndsWith(")"))
                    valueString = valueString.Substring(1, valueString.Length - 2);
            }
			// A trailing dot on an integer default is dropped, so "5." becomes "5".
			if(columnType.IsIntegerType && valueString.EndsWith("."))
				valueString = valueString.Substring(0, valueString.Length - 1);
			// Leaves the quoted literal inside, such as a parenthesised '...' string, for the base
			// class to parse.
			if(columnType.DbType == MetaDbType.DateTime && valueString.StartsWith("(") && valueString.EndsWith(")"))
				valueString = valueString.Substring(1, valueString.Length - 2);

			// "('it''s')" yields the string it's; only string-typed columns are matched here.
			if(columnType.IsStringType && valueString.StartsWith("('") && valueString.EndsWith("')"))
			{
				// static string
				return new MetaDefaultValue(MetaDefaultValueType.String, valueString.Substring(2, valueString.Length - 4).Replace("''", "'"));
			} 
			// Text of the form create default ... is kept whole as a Programmatic default.
			if(valueString.Trim().StartsWith("create default"))
			{
				return new MetaDefaultValue(MetaDefaultValueType.Programmatic, valueString);
			}
			return base.TranslateDatabaseDefaultToMetaDefaultValue(columnType, valueString);
    	}

        public override void CreateRecursiveView(MetaTableName table, string idColumn, string parentColumn, MetaTableName ancestorView, string descendantColumn, string ancestorColumn, string depthColumn)
        {
            // Builds a view pairing each node with itself and each ancestor. For a chain A→B→C,
            // the rows are (A,A,0), (B,B,1), (B,A,0), (C,C,2), (C,B,1) and (C,A,0). The depth
            // column holds the ancestor's depth from the root, not the distance between the two
            // nodes. Only nodes reachable from a row with a null parent appear. Queries on the
            // view fall under SQL Server's default recursion limit of 100 levels.
            string script = string.Format(
                @"
                CREATE VIEW {3} AS

                WITH Ancestors ({4}, {5}, {6})
                AS
                (
                  select {1}, {1}, 0 from {0}
                  where {2} is null
                  
                  union all
                  
                  select {0}.{1}, {0}.{1}, {6} + 1
                  from Ancestors
                  inner join {0} on Ancestors.{4} = {0}.{2} and Ancestors.{5} = {0}.{2}
                  
                  union all
                  
                  select {0}.{1}, Ancestors.{5}, {6}
                  from Ancestors
                  inner join {0} on Ancestors.{4} = {0}.{2}
                )
                SELECT * FROM Ancestors
            ",
                QuoteTable(table),
                QuoteColumn(idColumn),
                QuoteColumn(parentColumn),
                QuoteTable(ancestorView),
                QuoteColumn(descendantColumn),
                QuoteColumn(ancestorColumn),
                QuoteColumn(depthColumn)
                );

            Exec(script);
        }

        public override MetaColumnCollection GetColumns(MetaTableName table)
        {
            // Starts from the base column list and only corrects the identity type.
            var cols = base.GetColumns(table);

            var pk = GetPrimaryKey(table);
            // Only a single-column primary key is checked for the identity property.
            if(pk != null && pk.Columns.Length == 1)
            {
                using(var command = CreateCommand())
                {
                    command.CommandText = string.Format("select COLUMNPROPERTY(OBJECT_ID({0}), {1}, 'IsIdentity')", command.Parameter(QuoteTable(table)), command.Parameter(pk.Columns[0]));
                    if(System.Convert.ToInt32(command.ExecuteScalar()) == 1)
                    {
                        // Any identity key column is reported as Int64AutoInc, whatever integer
                        // width it was declared with.
                        cols[pk.Columns[0]].Type = MetaColumnType.Int64AutoInc;
                    }
                }
            }

            return cols;
        }

        public override IEnumerable<MetaIndex> GetIndexes(MetaTableName tableName)
        {
            // Lists only plain indexes of user tables. Primary keys, unique indexes and unique
            // constraints are left out, so the filtered unique indexes made by
            // CreateUniqueConstraint are returned by GetUniqueConstraints instead. Included
            // columns have key_ordinal 0, so they sort ahead of key columns.
            const string commandText = @"
				select
					ind.name as indname, col.name as colname
				from sys.indexes ind
				inner join sys.index_columns ic on ind.object_id = ic.object_id and ind.index_id = ic.index_id
				inner join sys.columns col on ic.object_id = col.object_id and ic.column_id = col.column_id 
				inner join sys.tables t on ind.object_id = t.object_id
				inner join sys.schemas s on t.schema_id = s.schema_id
				where 
					ind.is_primary_key = 0 
					and ind.is_unique = 0 
					and ind.is_unique_constraint = 0
					and t.is_ms_shipped = 0
					and t.name = @tableName
					and s.name = @schemaName
				order by
					ind.name, ic.key_ordinal";

            // Groups the flat rows by index name, keeping column order as the query returned it.
            var temp = new Dictionary<string, List<string>>();
            using (var command = CreateCommand(commandText))
            {
                command.CreateParameter("tableName", tableName.Name);
                command.CreateParameter("schemaName", Schema(tableName));

                foreach (DataRow row in command.ExecuteDataTable().Rows)
                {
                    string indexName = (string)row["indname"];
                    string columnName = (string)row["colname"];
                    if (!temp.ContainsKey(indexName)) temp[indexName] = new List<string>();
                    temp[indexName].Add(columnName);
                }

                List<MetaIndex> metaIdxs = new List<MetaIndex>();
                foreach (var t in temp)
                {
                    var idx = new MetaIndex(t.Value);
                    // The name is kept so DropIndex can address the index later.
                    idx.IndexName = t.Key;
                    metaIdxs.Add(idx);
                }

                return metaIdxs;
            }
		}

		public override string SampleConnectionString
		{
			// Shows the key layout with every value blank: "Data Source=;Initial Catalog=;User
			// Id=;Password=".
			get { return BuildConnectionString("", "", "", ""); }
		}

		public override string LengthFunction
		{
			// T-SQL LEN does not count trailing spaces.
			get { return "len"; }
		}

		public override int MaxIdentifierLength
		{
			// 128 is the SQL Server sysname limit for identifiers.
			get { return 128; }
		}

		public override void CreateTrigger(MetaTrigger trigger)
		{
			throw new System.NotImplementedException();
		}

		public override void DeleteTrigger(MetaTrigger trigger)
		{
			throw new System.NotImplementedException();
		}


		public override void DropIndex(MetaTableName table, MetaIndex index)
		{
			// The index name is bracketed with QuoteColumn.
			Exec("DROP INDEX " + QuoteColumn(index.IndexName) + " ON " + QuoteTable(table));
		}

		public override void DropColumn(MetaTableName tableName, string column)
		{
			// MSSQL is dumb.  You can't drop a column with a default without first dropping the default.
			using(var command = CreateCommand())
			{
				// Finds the default constraint (type 'D') attached to this column. The subquery
				// resolves the column name to its column_id.
				command.CommandText = @"
                    select name 
                    from sys.default_constraints 
                    where parent_object_id = object_id(@table)
                    AND type = 'D'
                    AND parent_column_id = (
                        select column_id 
	                    from sys.columns 
                        where object_id = object_id(@table)
	                    and name = @column
                    )";
				command.CreateParameter("table", QuoteTable(tableName));
				command.CreateParameter("column", column);
				string constraint = null;

				using (var reader = command.ExecuteReader())
				{
					// A column has at most one default. If no row comes back, constraint stays
					// null and no drop is issued.
					if(reader.Read())
						constraint = reader.GetString(0);
				}

				if(constraint != null)
					Exec("ALTER TABLE " + QuoteTable(tableName) + " DROP CONSTRAINT " + QuoteColumn(constraint));
			}

			// The base drop runs only after the default is gone.
			base.DropColumn(tableName, column);
		}

        public override void CreateUniqueConstraint(MetaTableName tableName, MetaUniqueConstraint uniqueConstraint)
        {
            // A plain unique constraint allows only one NULL per column set. A filtered unique
            // index skips any row where a listed column is NULL. For columns A and B, the index is
            // created on ([A],[B]) WHERE [A] IS NOT NULL AND [B] IS NOT NULL.
            if (ConstraintHasNullableFields(tableName, uniqueConstraint))
            {
                var quotedColumns = uniqueConstraint.Columns.Select(QuoteColumn).ToList();
                // The given constraint name is used if present; otherwise a name with the UNIQUE_
                // prefix is generated.
                var constraintName = QuoteColumn(uniqueConstraint.ConstraintName ?? GenerateIdentifier(tableName, uniqueConstraint.Columns, "UNIQUE_"));
                var commandText = "CREATE UNIQUE NONCLUSTERED INDEX " + constraintName
                                                   + " ON " + QuoteTable(tableName) + "(" + string.Join(",", quotedColumns) + ")" +
                                   " WHERE " + string.Join(" AND ", quotedColumns.Select(c => (c + " IS NOT NULL")));
                Exec(commandText);
            }
            else
            {
                // With no nullable columns, the base class creates an ordinary constraint.
                base.CreateUniqueConstraint(tableName, uniqueConstraint);
            }
        }

        public override IEnumerable<MetaUniqueConstraint> GetUniqueConstraints(MetaTableName tableName)
        {
            // Reads unique nonclustered indexes, which covers both table constraints and the
            // filtered indexes made above. A clustered unique index (type 1) is not returned.
            using (var command = SelectUniqueConstraintCommand(tableName))
            {

                var temp = new Dictionary<string, List<string>>();
                foreach (DataRow row in command.ExecuteDataTable().Rows)
                {
                    var constraintName = (string)row["constraint_name"];
                    var columnName = (string)row["column_name"];
                    if (!temp.ContainsKey(constraintName)) temp[constraintName] = new List<string>();
                    temp[constraintName].Add(columnName);
                }

                // The dictionary is fully built before the command is disposed, so the lazy Select
                // never touches the command.
                return temp.Select(kvp =>
                                   new MetaUniqueConstraint(kvp.Value)
                                       {ConstraintName = kvp.Key});
            }
        }

        /// <summary>
        /// The caller owns the returned command and must dispose it.
        /// </summary>
        private EnhancedCommand SelectUniqueConstraintCommand(MetaTableName tableName)
        {
            var command = CreateCommand();
            command.CommandText = string.Format(@"select
                    i.name as constraint_name,
                    s.name as table_schema,
                    o.name as table_name,
                    co.name as column_name,
                    ic.key_ordinal as column_order
                from sys.indexes i inner join sys.objects o on i.object_id = o.object_id
                    inner join sys.index_columns ic on ic.object_id = i.object_id 
                        and ic.index_id = i.index_id
                    inner join sys.columns co on co.object_id = i.object_id 
                        and co.column_id = ic.column_id
                    left join sys.schemas s on o.schema_id = s.schema_id
                where is_unique = 1 and is_primary_key = 0 and i.type = 2
                and s.name = {0} and o.name = {1} order by table_schema, table_name, column_order", command.Parameter(Schema(tableName)), command.Parameter(tableName.Name));
            return command;
        }

        public override void DropUniqueConstraint(MetaTableName tableName, MetaUniqueConstraint uniqueConstraint)
        {
            foreach (var constraint in GetUniqueConstraints(tableName))
            {
                if (constraint.Equals(uniqueConstraint))
                {
                    // Nullability is read from the current table to choose the statement: a
                    // filtered index needs DROP INDEX, a table constraint needs DROP CONSTRAINT.
                    // Every listed constraint equal to uniqueConstraint is dropped.
                    if (ConstraintHasNullableFields(tableName, constraint))
                    {
                        Exec("DROP INDEX " + QuoteColumn(constraint.ConstraintName) + " ON " + QuoteTable(tableName));
                    }
                    else
                    {
                        Exec("ALTER TABLE " + QuoteTable(tableName) + " DROP CONSTRAINT " + QuoteColumn(constraint.ConstraintName));
                    }
                }
            }
        }

        public override IEnumerable<MetaUniqueConstraint> GetUniqueConstraints(MetaTable table)
        {
            // Keeps only constraints that are real table constraints; those with nullable columns
            // are built as indexes in CreateIndexes.
            return table.UniqueConstraints.Where(u => !ConstraintHasNullableFields(table, u));
        }

	    public override void CreateIndexes(MetaTable table)
	    {
			base.CreateIndexes(table);

			// These constraints are left out of the constraint list by the overload above, so they
			// are created here as filtered indexes.
			foreach (var uniqueConstraint in table.UniqueConstraints.Where(uniqueConstraint => ConstraintHasNullableFields(table, uniqueConstraint)))
	    	{
	    		CreateUniqueConstraint(table.Name, uniqueConstraint);
	    	}
	    }

	    public override bool ConstraintsEquivalent(MetaTable table1, MetaUniqueConstraint constraint1, MetaTable table2, MetaUniqueConstraint constraint2)
        {
            // Two constraints count as equivalent only if both, or neither, would be filtered
            // indexes.
            return base.ConstraintsEquivalent(table1, constraint1, table2, constraint2)
                && ConstraintHasNullableFields(table2, constraint2) == ConstraintHasNullableFields(table1, constraint1);
        }

        private bool ConstraintHasNullableFields(MetaTable table, MetaUniqueConstraint constraint)
        {
            // One nullable column is enough to return true.
            return constraint.Columns.Any(c => table.Columns[c].Nullable);
        }

        private bool ConstraintHasNullableFields(MetaTableName tableName, MetaUniqueConstraint uniqueConstraint)
        {
            // Reads the table structure from the database on every call.
            return ConstraintHasNullableFields(new MetaTable(this, tableName), uniqueConstraint);
        }

		public override void BeforeAutoIncPrimaryKeyChange(MetaTableName table)
		{
			// Tables without an auto-increment primary key are left unchanged.
			if (!PrimaryKeyIsAutoInc(table))
				return;

			using (var cmd = CreateCommand())
			{
				// IDENTITY_INSERT ON allows explicit values in the identity column. SQL Server
				// allows it on only one table per session at a time, so
				// AfterAutoIncPrimaryKeyChange must run before another table is switched on.
				cmd.CommandText = string.Format("SET IDENTITY_INSERT {0} ON", QuoteTable(table));
				cmd.ExecuteNonQuery();
			}
		}

		public override void AfterAutoIncPrimaryKeyChange(MetaTableName table)
		{
			// The same check as BeforeAutoIncPrimaryKeyChange, so OFF is issued only where ON was.
			if (!PrimaryKeyIsAutoInc(table))
				return;

			using(var cmd = CreateCommand())
			{
				cmd.CommandText = string.Format("SET IDENTITY_INSERT {0} OFF", QuoteTable(table));
				cmd.ExecuteNonQuery();
			}
		}
	}
}
