using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Pleasant.Algorithms;
using Pleasant.Conversion;
using MelveTec.SQLite;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;

namespace MelveTec
{
	public class DatabaseSQLite : Database
	{
		public const string DatabaseTypeName = "SQLite";

		/// <summary>
		/// The connection string is stored as given; placeholders in it are expanded later by
		/// PrepareToOpen.
		/// </summary>
		protected internal DatabaseSQLite(string connectionString)
		{
			_ConnectionString = connectionString;
		}

		public override string DatabaseType
		{
			get { return DatabaseTypeName; }
		}

		public override bool SupportsConcurrentTransactions
		{
			get { return false; }
		}

		/// <summary>
		/// Builds a throwaway instance with a null connection string, so the returned connection
		/// has an empty ConnectionString that the caller must set before opening.
		/// </summary>
		public static DbConnection CreateSQLiteConnection()
		{
			return new DatabaseSQLite(null).CreateConnection();
		}

		public override System.Data.IsolationLevel ReadSnapshotIsolationLevel
		{
			get { return System.Data.IsolationLevel.ReadCommitted; }
		}

		public override string QuoteTable(MetaTableName table)
		{
			if (table == null) throw new ArgumentNullException("table");

			// MySQL uses the term schema for the entire database name.
			// SQLServer uses schema as a sub-entity owning the table.
			// For SQLite, we deliberately don't support mixed schema and database names.
			if (table.Schema == null)
			{
				return QuoteColumn(table.Name);
			}
			else
			{
				// Schema and name are joined with a dot and quoted as one identifier, so schema
				// acct and name Users give one table literally called acct.Users;
				// ParseSqliteTableName reverses this split.
				return QuoteColumn(table.Schema + "." + table.Name);
			}
		}

		/// <summary>
		/// Reverses QuoteTable's joining: acct.Users gives schema acct and name Users, a name
		/// without a dot gets a null schema, and a.b.c throws because it does not split into
		/// exactly two parts.
		/// </summary>
		private MetaTableName ParseSqliteTableName(string tableName)
		{
			if(tableName.Contains("."))
			{
				var pieces = tableName.Split(new[] { '.' });

				if(pieces.Length != 2)
				{
					throw new Exception("Can't handle tables with more than one dot in the name.");
				}

				return new MetaTableName(pieces[0], pieces[1]);
			}

			return new MetaTableName(null, tableName);
		}

		// The SQLDOM treats CREATE SCHEMA as CREATE DATABASE 
		public override void CreateSchema(string schemaName)
		{
			// Does nothing.
		}

		// The SQLDOM treats DROP SCHEMA as DROP DATABASE 
		public override void DropSchema(string schemaName)
		{
			// Does nothing.
		}

		public override DatabaseCategory DatabaseCategory
		{
			get { return DatabaseCategory.SingleUser; }
		}

		protected override void SetNHibernateProperties(Dictionary<string, string> properties)
		{
			base.SetNHibernateProperties(properties);
			// The query.substitutions entry rewrites true and false as 1 and 0, matching how
			// GetDefaultValue writes boolean defaults.
			properties.Add("dialect", "MelveTec.Dialects.SQLiteDialect, MelveTec");
			properties.Add("connection.driver_class", "MelveTec.SQLite.SQLiteResourceDriver, MelveTec");
			properties.Add("query.substitutions", "true=1;false=0");
		}

		/// <summary>
		/// The database file of the named program, in its data folder.
		/// </summary>
		public static string MakePath(string name)
		{
			// The data folder is created if absent, so the returned path, the folder plus app.db
			// for name app, can be opened straight away.
			var dataFolder = Service.Get<IDataFolderProvider>().DataFolder;
			Directory.CreateDirectory(dataFolder);
			return Path.Combine(dataFolder, name + ".db");
		}

		public static string BuildConnectionString(string filename)
		{
			return "Data Source=" + filename;
		}

		public static string CreateUpdatedTemporaryDatabase(string originalDatabaseFilename, IDatabaseStructure structure)
		{
			// Create the new temp database.
			var tempFilename = Path.GetTempFileName();
			// Works on a copy: the original is copied over a fresh temp file, the structure is
			// applied through a short-lived instance disposed at the end of the using block, and
			// the temp path is returned while the original file is never opened.
			File.Copy(originalDatabaseFilename, tempFilename, true);
			using (var database = new DatabaseSQLite(BuildConnectionString(tempFilename)))
			{
				database.ApplyStructure(structure, true);
			}

			return tempFilename;
		}

		public override DbConnection CreateConnection()
		{
			var connection = SQLiteLoader.CreateSQLiteConnection();
			// A null connection string becomes empty, as happens for the instance made by the
			// static CreateSQLiteConnection.
			connection.ConnectionString = ConnectionString ?? "";
			return connection;
		}

		public override DbDataAdapter CreateAdapter()
		{
			return SQLiteLoader.CreateSQLiteDataAdapter();
		}

		public override string DefaultSchema
		{
			get { return null; }
		}

		public override string GetDefaultValue(MetaDefaultValue value)
		{
			// Turns a default into SQL literal text; a type not listed here throws
			// NotImplementedException.
			switch (value.Type)
			{
				case MetaDefaultValueType.Boolean:
					// Booleans are stored as integers, so false gives 0 and true gives 1.
					if ((bool)value.DefaultValue == false)
					{
						return "0";
					}
					else
					{
						return "1";
					}
				case MetaDefaultValueType.Integer:
				case MetaDefaultValueType.Double:
				case MetaDefaultValueType.Decimal:
					// Invariant culture keeps the decimal point, so 1.5 is written as 1.5 even
					// where the current culture would write 1,5.
					return Convert.ToString(value.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
				case MetaDefaultValueType.Programmatic:
					// Programmatic defaults are emitted as raw SQL text without quoting.
					return value.DefaultValue.ToString();
				case MetaDefaultValueType.DateTime:
					return "'" + ((DateTime)value.DefaultValue).ToLessAmbiguousStringWithoutMilliseconds() + "'";
				case MetaDefaultValueType.CurrentDateTime:
					return "CURRENT_TIMESTAMP";
				case MetaDefaultValueType.String:
					// Embedded quotes are doubled, so O'Neil becomes 'O''Neil';
					// TranslateDatabaseDefaultToMetaDefaultValue undoes this when reading back.
					return "'" + value.DefaultValue.ToString().Replace("'", "''") + "'";
				default:
					throw new System.NotImplementedException("DatabaseSQLite.GetDefaultValue does not support value type: " + value.Type);
			}
		}

		public override string GetTypeName(MetaDbType type)
		{
			// These names must stay in step with MapStringToMetaDbType, which maps them back when
			// columns are read.
			switch (type)
			{
				case MetaDbType.Binary:
					return "blob";
				case MetaDbType.Boolean:
					return "boolean";
				case MetaDbType.DateTime:
					return "datetime";
				case MetaDbType.Decimal:
					return "decimal";
				case MetaDbType.Double:
					return "double";
				case MetaDbType.Guid:
					return "guid";
				case MetaDbType.Int16:
					return "smallint";
				case MetaDbType.Int32:
					return "int";
				case MetaDbType.Int64:
					return "bigint";
				case MetaDbType.Int64AutoInc:
					// table_info reports this column's declared type as integer, which is why
					// MapStringToMetaDbType treats integer as the auto-increment type.
					return "INTEGER PRIMARY KEY AUTOINCREMENT";
				case MetaDbType.String:
					return "varchar";
				case MetaDbType.StringFixedLength:
					return "char";
				case MetaDbType.StringText:
					return "text";
				default:
					throw new Exception("DatabaseSQLite has no mapping for type: " + type);
			}
		}

		protected override MetaDbType MapStringToMetaDbType(string type,
															long? stringLength,
															int? precision,
															int? scale,
															object columnDefault)
		{
			// Matching ignores case; length, precision and scale do not affect the choice, and any
			// name outside this list, such as real, throws.
			switch (type.ToLowerInvariant())
			{
				case "blob":
					return MetaDbType.Binary;
				case "boolean":
					return MetaDbType.Boolean;
				case "datetime":
					return MetaDbType.DateTime;
				case "decimal":
					return MetaDbType.Decimal;
				case "double":
					return MetaDbType.Double;
				case "guid":
					return MetaDbType.Guid;
				case "smallint":
					return MetaDbType.Int16;
				case "int":
					return MetaDbType.Int32;
				case "bigint":
					return MetaDbType.Int64;
				case "integer":
					// Any integer column is read as auto-increment, since GetTypeName writes plain
					// 64-bit integers as bigint and uses integer only for INTEGER PRIMARY KEY
					// AUTOINCREMENT.
					return MetaDbType.Int64AutoInc;
				case "varchar":
					return MetaDbType.String;
				case "char":
					return MetaDbType.StringFixedLength;
				case "text":
					return MetaDbType.StringText;
				default:
					throw new Exception("DatabaseSQLite has no mapping for type: " + type);
			}
		}

		/// <summary>
		/// Placeholders that PrepareToOpen rejects outright; only [DataFolder] is expanded.
		/// </summary>
		private static readonly string[] _legacyReplacementPaths = new[] {
			"[ExecutablePath]",
			"[AppDataRoamingPleasant]",
			"[AppDataRoaming]",
		};

		protected override void PrepareToOpen()
		{
			// This is kind of a hack.
			if (_legacyReplacementPaths.Any(x => ConnectionString.Contains(x)))
			{
				// A connection string containing any of these throws, and the message lists all of
				// them.
				throw new InvalidOperationException(string.Format("The connection string may not contain any of: {0}. Please use [DataFolder] instead.", _legacyReplacementPaths.StringJoin(", ")));
			}

			if (ConnectionString.Contains("[DataFolder]"))
			{
				var dataFolder = Service.Get<IDataFolderProvider>().DataFolder;
				// For example Data Source=[DataFolder]/app.db becomes the data folder path
				// followed by /app.db; the expanded string is stored back, so later calls find no
				// placeholder.
				ConnectionString = ConnectionString.Replace("[DataFolder]", dataFolder);
			}

			// The folder holding the database file is created so that SQLite can create the file
			// on open; a bare file name has no directory part and is skipped.
			var directory = Path.GetDirectoryName(ParseConnectionStringVariable(ConnectionString, "Data Source"));
			if (String.IsNullOrEmpty(directory) == false)
			{
				Directory.CreateDirectory(directory);
			}
		}

		public override string ParameterPrefix
		{
			get { return "@"; }
		}

		/// <summary>
		/// No lock statement is issued; GenerateLockTableSQL returns null to match.
		/// </summary>
		public override void LockTable(MetaTableName tableName, TableLockLevel level)
		{
			// SQLite doesn't have proper table locking.
		}

		protected internal override string GenerateLockTableSQL(MetaTableName tableName, TableLockLevel level)
		{
			return null;
		}

		public override void CreateForeignConstraint(MetaForeignKey foreignKey)
		{
			// The table is rebuilt with its current columns and its existing foreign keys plus the
			// new one, since keys are declared only when the table is created.
			var target = new MetaTable(this, foreignKey.Table);
			var foreignKeys = GetForeignKeys(foreignKey.Table);
			RecreateTable(target, target.Columns.ToStringArray(), null, null, foreignKeys.ConcatItem(foreignKey));

		}

		public override void DropForeignConstraint(MetaForeignKey foreignKey)
		{
			// Rebuilds the table with every current foreign key except the one being dropped.
			var target = new MetaTable(this, foreignKey.Table);
			var foreignKeys = GetForeignKeys(foreignKey.Table);
			RecreateTable(target, target.Columns.ToStringArray(), null, null, foreignKeys.Where(f => f != foreignKey));
		}

		public override void CreateUniqueConstraint(MetaTableName table, MetaUniqueConstraint uniqueConstraint)
		{
			var target = new MetaTable(this, table);
			// The constraint is added to the freshly read MetaTable so the rebuilt table declares
			// it; the table's foreign keys pass through unchanged.
			target.UniqueConstraints.Add(uniqueConstraint);
			RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));
		}

		public override void DropUniqueConstraint(MetaTableName table, MetaUniqueConstraint uniqueConstraint)
		{
			var target = new MetaTable(this, table);
			target.UniqueConstraints.Remove(uniqueConstraint);
			RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));
		}

		// columnToRename should already be renamed in newTable (in the MetaTable object).
		// After this call, data will be copied from the old table to this new table.
		// Pass null for both columnToRename and newColumnName if no rename is occuring.
		private void RecreateTable(MetaTable newTable,
								   IEnumerable<string> originalColumns,
								   string columnToRename,
								   string newColumnName,
								   IEnumerable<MetaForeignKey> newForeignKeys)
		{
			var inTransaction = false;
			// The flag set here is handed unchanged to CommitTransaction and RollbackTransaction
			// below.
			BeginTransaction(out inTransaction);

			try
			{
				// Source and target column lists start identical and differ only when a column is
				// renamed.
				IEnumerable<string> newColumns = originalColumns;

				// Take all foreign keys from the old table, then add in our new ones.
				var foreignKeys = GetForeignKeys().Where(fk => fk.Table != newTable.Name).Concat(newForeignKeys);

				// Then make all foreign keys deferred.
				foreignKeys = foreignKeys.Select(fk => new MetaForeignKey(fk){Deferrability = MetaForeignKeyDeferrability.DeferrableInitiallyDeferred});

				// If there is a column rename, update the columns we are going to use to copy data,
				// and update the foreign keys too.
				if (columnToRename != null)
				{
					// For example columns Id, Nm with Nm renamed to Name give target columns Id,
					// Name, while the copy still reads Id, Nm from the renamed-aside table.
					newColumns = originalColumns.Replace(columnToRename, newColumnName);

					if (newTable.PrimaryKey != null)
					{
						// Primary key columns are renamed in place, keeping their order.
						newTable.PrimaryKey = new MetaPrimaryKey(newTable.PrimaryKey.Columns.Select(c => (c == columnToRename ? newColumnName : c)).ToArray());
					}

					// Keys are rebuilt so both sides that refer to this table use the new column
					// name; they stay deferred, so rows can be copied before the rows they
					// reference exist, with the check made at commit.
					foreignKeys = foreignKeys.Select(fk =>
						new MetaForeignKey(fk.ConstraintName,
						                   fk.Table,
						                   (fk.Table == newTable.Name ? fk.Columns.Replace(columnToRename, newColumnName) : fk.Columns),
						                   fk.ReferencedTable,
						                   (fk.ReferencedTable == newTable.Name ? fk.ReferencedColumns.Replace(columnToRename, newColumnName) : fk.ReferencedColumns)
						    ){Deferrability = MetaForeignKeyDeferrability.DeferrableInitiallyDeferred});

					// Also update all the Indexes.
					foreach (MetaIndex index in newTable.Indexes.ToList())
					{
						// Indexes covering the renamed column are swapped for ones naming the new
						// column; iterating a ToList copy lets the collection change inside the
						// loop.
						if (index.Columns.Contains(columnToRename))
						{
							newTable.Indexes.Replace(index, new MetaIndex(index.Columns.AsEnumerable().Replace(columnToRename, newColumnName)));
						}
					}
				}

				// Drop all tables that have foreign keys to this table, since we are renaming them.
				// First, find all tables that vaguely depend on this one using our dependency graph.
				var graph = new DependencyGraph<MetaTableName>(GetTables(), t => foreignKeys.Where(fk => fk.Table == t)
				                                                                             .Select(fk => fk.ReferencedTable));

				// The dependency graph we build includes dependencies on the changing table (it depends and is depended on by many other tables).
				// We will rebuild these tables, but we want to drop their triggers too.
				var deps = graph.GetDependants(newTable.Name, false);
				// Dependants are reloaded from the database as they are now, and the changed table
				// is appended last; every table in this list is renamed aside and recreated below.
				var tables = deps.Select(t => new MetaTable(this, t)).ConcatItem(newTable).ToList();
				// Each table's triggers are remembered before deletion so they can be recreated
				// once the new tables are filled.
				var triggers = new Dictionary<MetaTableName, IEnumerable<MetaTrigger>>();

				foreach (var table in tables)
				{
					var trigs = GetTriggers(table).ToList();
					triggers.Add(table.Name, trigs);
					foreach (var trigger in trigs)
					{
						// Deleting triggers first means none stay on the renamed tables and none
						// fire while rows are copied into the new ones.
						trigger.Delete(this);
					}
				}

				// Rename these dependency-heavy tables so we can create a new ones.
				var replace = Guid.NewGuid().ToString().Replace("-", "");
				// The suffix is a GUID without dashes, 32 hex characters, so Orders becomes Orders
				// followed by that suffix, a name not expected to clash with any existing table.
				foreach (var name in tables.Select(t => t.Name))
				{
					// Renaming aside frees the original names for the new tables while keeping the
					// old rows available to copy from.
					Exec(string.Format("ALTER TABLE {0} RENAME TO {1}", QuoteTable(name), QuoteTable(new MetaTableName(name.Schema, name.Name + replace))));
				}

				// Create the new tables, and copy over original content.
				foreach (var table in tables)
				{
					// Remove all index names since these must be renamed on the table copy.
					foreach (var index in table.Indexes)
					{
						// Index names are database-wide in SQLite and the renamed tables still own
						// the old ones, so the names are cleared before the tables are created.
						index.IndexName = null;
					}
					// Create the table with our modified foreign keys.
					table.Create(this, foreignKeys.Where(fk => fk.Table == table.Name));

				}
				// The changed table copies from originalColumns into newColumns position by
				// position, which is how a rename carries data across; a dropped column is absent
				// from both lists.
				Exec(string.Format("INSERT INTO {0} ({1}) SELECT {2} FROM {3}", QuoteTable(newTable.Name), QuoteColumns(newColumns), QuoteColumns(originalColumns), QuoteTable(new MetaTableName(newTable.Name.Schema, newTable.Name.Name + replace))));
				foreach (var t in tables.Where(t => t != newTable))
				{
					// Dependant tables keep their columns, so the same names are used on both
					// sides.
					Exec(string.Format("INSERT INTO {0} ({1}) SELECT {2} FROM {3}", QuoteTable(t.Name), QuoteColumns(t.Columns.Select(c => c.Name)), QuoteColumns(t.Columns.Select(c => c.Name)), QuoteTable(new MetaTableName(t.Name.Schema, t.Name.Name + replace))));
				}

				// Recreate all triggers.
				foreach (var t in tables)
				{
					foreach (var trigger in triggers[t.Name])
					{
						// Triggers are recreated only after all rows are copied, so the copies
						// never fire them.
						trigger.Create(this);
					}
				}

				// Empty the old renamed tables, then drop them.
				foreach (var t in tables)
				{
					// The renamed tables are emptied in one pass and dropped in a second, both
					// inside the transaction, after the new tables hold the data.
					Exec("DELETE FROM " + QuoteTable(new MetaTableName(t.Name.Schema, t.Name.Name + replace)));
				}
				foreach (var t in tables)
				{
					DropTable(new MetaTableName(t.Name.Schema, t.Name.Name + replace));
				}

				CommitTransaction(inTransaction);
			}
			catch
			{
				// Any failure above rolls back with the same flag and rethrows the original
				// exception with its stack trace intact.
				RollbackTransaction(inTransaction);
				throw;
			}
		}

		private IEnumerable<MetaTrigger> GetTriggers(MetaTable table)
		{
			// Reads every trigger and keeps those whose table name equals this table's name.
			return GetTriggers().Where(tr => tr.Table == table.Name);
		}

		private IEnumerable<MetaTrigger> GetTriggers()
		{
			// Lists each trigger's name, full CREATE text and owning table.
			var query = string.Format("select name, sql, tbl_name from SQLite_Master where Type = 'trigger'");
			var trigList = new List<MetaTrigger>();
			using (var command = CreateCommand(query))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var name = reader.GetString(0);
					var trigger = new MetaTrigger();
					trigger.Table = new MetaTableName(null, reader.GetString(2));
					// Only the text between a BEGIN line and an END line, with CR LF line breaks,
					// is kept as the body, so CreateTrigger can wrap it again.
					trigger.Body = reader.GetString(1).TakeBetween("\r\nBEGIN\r\n", "\r\nEND", true);

					// Timing and event come from the name split on underscores: for
					// a_b_c_AFTER_INSERT_x the second-to-last part INSERT gives the event and the
					// third-to-last AFTER gives the timing.
					var components = name.Split('_');
					// Triggers whose names have five or fewer parts are left out of the list, so
					// RecreateTable neither deletes nor recreates them.
					if (components.Count() > 5)
					{
						DatabaseTriggerEvent foundTriggerEvent;
						// A part that does not parse leaves the property at its default instead of
						// failing.
						if (Enum.TryParse(Capitalize(components.SkipLast(1).Last()), out foundTriggerEvent))
						{
							trigger.Event = foundTriggerEvent;
						}
						DatabaseTriggerTiming foundTriggerTime;
						if (Enum.TryParse(Capitalize(components.SkipLast(2).Last()), out foundTriggerTime))
						{
							trigger.Timing = foundTriggerTime;
						}
						trigList.Add(trigger);
					}
				}
			}
			return trigList;
		}

		private string Capitalize(string s)
		{
			// Lowercases everything and uppercases the first letter, so INSERT becomes Insert to
			// match the enum member names; an empty string throws at chars[0].
			var chars = s.ToLowerInvariant().ToCharArray();
			chars[0] = Char.ToUpper(chars[0]);
			return new String(chars);
		}

		public override void CreateDatabase(string dbName)
		{
			var filename = ParseConnectionStringVariable(ConnectionString, "Data Source");
			// The new file sits beside the current Data Source file, so data/main.db with dbName
			// test gives data/test.db.
			var newFile = Path.Combine(Path.GetDirectoryName(filename), dbName + ".db");

			// Create-in-place currently not supported.
			if(File.Exists(newFile))
			{
				// An existing file is never overwritten or reused.
				throw new Exception("Database already exists: " + newFile);
			}

			// Create the path where this database will be placed.
			Directory.CreateDirectory(Path.GetDirectoryName(newFile));

			// Opening a connection creates the database file.
			using (var conn = CreateConnection())
			{
				// Only this temporary connection points at the new file; this instance's
				// ConnectionString is left unchanged.
				conn.ConnectionString = SetConnectionStringVariable(ConnectionString, "Data Source", newFile);
				conn.Open();
			}
		}
		public override void ChangeDatabase(string dbName)
		{
			// Dispose runs before the Data Source is switched to the sibling file named dbName
			// plus .db.
			Dispose();
			var filename = ParseConnectionStringVariable(ConnectionString, "Data Source");
			var newFile = Path.Combine(Path.GetDirectoryName(filename), dbName + ".db");
			ConnectionString = SetConnectionStringVariable(ConnectionString, "Data Source", newFile);
		}
		public override void DropDatabase(string dbName)
		{
			var filename = ParseConnectionStringVariable(ConnectionString, "Data Source");
			var name = Path.GetFileNameWithoutExtension(filename);

			// The current database is recognised by its file name without extension, so naming it
			// throws instead of deleting the file in use.
			if (name == dbName)
			{
				throw new Exception("Unable to drop db " + dbName + ".  Currently connected to the db.");
			}

			var newFile = Path.Combine(Path.GetDirectoryName(filename), dbName + ".db");

			if (File.Exists(newFile))
			{
				File.Delete(newFile);
			}
			else
			{
				throw new Exception("Unable to delete db " + newFile + ".  The db does not exist.");
			}
		}

		public override void RenameColumn(MetaTableName table, string oldColumn, string newColumn)
		{
			var target = new MetaTable(this, table);
			// The column list is captured before the rename so the copy can still read the old
			// name.
			var originalColumns = target.Columns.ToStringArray();
			target.Columns[oldColumn].Name = newColumn;
			this.RecreateTable(target, originalColumns, oldColumn, newColumn, GetForeignKeys(table));
		}

		public override void DropColumn(MetaTableName tableName, string column)
		{
			var metaTable = new MetaTable(this, tableName);
			// Removing the column before taking the column list means it is neither created nor
			// copied.
			metaTable.Columns.Remove(column);
			this.RecreateTable(metaTable, metaTable.Columns.ToStringArray(), null, null, GetForeignKeys(tableName));
		}

		public override void AlterNotNullConstraint(MetaTableName table, string column, bool nullable)
		{
			// Get the column definition of this column, and use its default to populate fields.
			var target = new MetaTable(this, table);
			// Existing NULLs are first set to the column's default, for example 0 for a default of
			// 0, so the copy into a NOT NULL column does not fail; with no default they stay NULL.
			if (target.Columns[column].DefaultValue != null)
			{
				using (var command = CreateCommand())
				{
					command.CommandText = "UPDATE " + QuoteTable(table) + " SET " + QuoteColumn(column) + " = @DV ";
					// The default is bound as the @DV parameter rather than spliced into the SQL
					// text.
					command.CreateParameter("@DV", target.Columns[column].DefaultValue.DefaultValue);
					command.CommandText += " WHERE " + QuoteColumn(column) + " IS NULL";
					command.ExecuteNonQuery();
				}
			}

			target.Columns[column].Nullable = nullable;
			this.RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));

		}

		public override void AlterDefault(MetaTableName table, string column, MetaDefaultValue defaultValue)
		{
			// Modify the actual default.  This doesn't copy existing data, only alters the default definition.
			var target = new MetaTable(this, table);
			// Only the definition changes; rows keep their stored values because RecreateTable
			// copies them unchanged.
			target.Columns[column].DefaultValue = defaultValue;
			RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));
		}

		public override bool DatabaseExists(string databaseName)
		{
			var filename = ParseConnectionStringVariable(ConnectionString, "Data Source");
			// Looks for the sibling file named databaseName plus .db beside the current Data
			// Source.
			var newFile = Path.Combine(Path.GetDirectoryName(filename), databaseName + ".db");
			return File.Exists(newFile);
		}

		public override string CurrentDatabase
		{
			get
			{
				// The database name is the Data Source file name without extension, so
				// data/main.db reports main.
				return Path.GetFileNameWithoutExtension(ParseConnectionStringVariable(ConnectionString, "Data Source"));
			}
		}

		public override void DisableForeignKeys()
		{
			Exec("PRAGMA foreign_keys = 0");
		}

		public override void EnableForeignKeys()
		{
			Exec("PRAGMA foreign_keys = 1");
		}

		public override MetaPrimaryKey GetPrimaryKey(MetaTableName table)
		{
			var cols = new List<string>();
			using (var command = CreateCommand())
			{
				// table_info sets pk to a nonzero value for each primary key column; columns are
				// collected in table order.
				command.CommandText = "pragma table_info(" + QuoteTable(table) + ")";
				foreach (DataRow r in command.ExecuteDataTable().Rows)
				{
					if (NullableConverter.ToNullableBool(r["pk"]).Value)
					{
						cols.Add((string)r["name"]);
					}
				}
			}

			if (cols.Count > 0)
			{
				return new MetaPrimaryKey(cols.ToArray());
			}
			// A table with no primary key column gives null, which DropPrimaryConstraint tests
			// for.
			return null;
		}

		public override void DropPrimaryConstraint(MetaTableName table)
		{
			var target = new MetaTable(this, table);
			if (target.PrimaryKey == null)
			{
				throw new Exception("There is no primary key to remove on table: " + table);
			}
			target.PrimaryKey = null;
			RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));
		}

		protected override IEnumerable<MetaTableName> GetTablesInternal()
		{
			var tables = new List<MetaTableName>();
			using (var command = CreateCommand())
			{
				// Every table, internal sqlite_ ones included, is listed; dotted names are split
				// into schema and name.
				command.CommandText = "select tbl_name from sqlite_master where type='table'";
				foreach (DataRow r in command.ExecuteDataTable().Rows)
				{
					tables.Add(ParseSqliteTableName((string)r["tbl_name"]));
				}
			}
			return tables;
		}

		public override IEnumerable<string> GetSchemas()
		{
			// Schemas exist only as dot prefixes of table names, so they are collected from those
			// and de-duplicated.
			return GetTablesInternal().Where(t => t.Schema != null).Select(t => t.Schema).Distinct();
		}

		public override MetaColumnCollection GetColumns(MetaTableName table)
		{
			var list = new MetaColumnCollection();
			using (var command = CreateCommand())
			{
				command.CommandText = "pragma table_info(" + QuoteTable(table) + ")";
				foreach (DataRow r in command.ExecuteDataTable().Rows)
				{
					var columntype = ParseType((string)r["type"]);
					// notnull is inverted to give nullability, and the raw default text goes
					// through TranslateDatabaseDefaultToMetaDefaultValue.
					MetaColumn column = new MetaColumn((string)r["name"], columntype, !NullableConverter.ToNullableBool(r["notnull"]).Value, TranslateDatabaseDefaultToMetaDefaultValue(columntype, r["dflt_value"]));
					list.Add(column);
				}
			}
			return list;
		}

		private MetaColumnType ParseType(string type)
		{
			// varchar(50) gives String with length 50, decimal(10,2) gives Decimal with precision
			// 10 and scale 2, and blob gives Binary with no size; three numbers in the parentheses
			// throw.
			type = type.Trim();
			type = type.TrimEnd(new[] { ')' });

			if (type.Contains("("))
			{
				var split = type.Split(new[] { '(' });
				type = split[0];
				var length = split[1].Split(new[] {','});
				if (length.Length == 1)
				{
					return new MetaColumnType(MapStringToMetaDbType(type, Convert.ToInt32(length[0]), null, null, null), Convert.ToInt32(length[0]), null, null);
				}
				else if (length.Length == 2)
				{
					return new MetaColumnType(MapStringToMetaDbType(type, null, Convert.ToInt32(length[0]), Convert.ToInt32(length[1]), null), null, Convert.ToInt32(length[0]), Convert.ToInt32(length[1]));
				}
				throw new Exception("DatabaseSQLite: Invalid column type format.");
			}
			return new MetaColumnType(MapStringToMetaDbType(type, null, null, null, null), null, null, null);
		}

		// Passing null on table for all tables
		protected override DataTable GetForeignKeyDataTable(MetaTableName table)
		{
			// A null table means every table; otherwise only the given table's keys are read.
			IEnumerable<MetaTableName> tables = new MetaTableName[] { table };
			if (table == null)
			{
				tables = GetTables();
			}
			var dt = new DataTable();
			// constraint_schema is never filled in below.
			dt.Columns.Add("constraint_schema", typeof(string));
			dt.Columns.Add("constraint_name", typeof(string));
			dt.Columns.Add("table_schema", typeof(string));
			dt.Columns.Add("table_name", typeof(string));
			dt.Columns.Add("fkey_from_column", typeof(string));
			dt.Columns.Add("fkey_to_schema", typeof(string));
			dt.Columns.Add("fkey_to_table", typeof(string));
			dt.Columns.Add("fkey_to_column", typeof(string));
			foreach (var t in tables)
			{
				using (var command = CreateCommand())
				{
					command.CommandText = "pragma foreign_key_list(" + QuoteTable(t) + ")";
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							var row = dt.NewRow();
							row["table_schema"] = t.Schema;
							row["table_name"] = t.Name;
							row["constraint_name"] = t.Name + "_" + reader.GetValue(reader.GetOrdinal("id")); 
							row["fkey_from_column"] = reader.GetValue(reader.GetOrdinal("from"));
							row["fkey_to_column"] = reader.GetValue(reader.GetOrdinal("to"));
							// The referenced table name may be dotted and is split the same way as
							// in GetTablesInternal.
							var tableName = ParseSqliteTableName(reader.GetString(reader.GetOrdinal("table")));
							row["fkey_to_schema"] = tableName.Schema;
							row["fkey_to_table"] = tableName.Name;
							dt.Rows.Add(row);
						}
					}
				}
			}
			return dt;
		}

		protected override void CreatePrimaryConstraint(MetaTableName table, MetaPrimaryKey primaryKey)
		{
			var target = new MetaTable(this, table);
			target.PrimaryKey = primaryKey;
			RecreateTable(target, target.Columns.ToStringArray(), null, null, GetForeignKeys(table));
		}

		public override void CreateRecursiveView(MetaTableName table, string idColumn, string parentColumn, MetaTableName ancestorView, string descendantColumn, string ancestorColumn, string depthColumn)
		{
			var t = new MetaTable(this, table);
			// Builds a closure table named ancestorView, kept current by triggers on table; each
			// row links a descendant to an ancestor, with that pair as primary key.
			var a = new MetaTable(ancestorView);
			// Both link columns reuse the id column's type so they can hold its values.
			var idColumnInt64Type = t.Columns[idColumn].Type;
			a.Columns.Add(new MetaColumn(descendantColumn, idColumnInt64Type, false, null));
			a.Columns.Add(new MetaColumn(ancestorColumn, idColumnInt64Type, false, null));
			a.Columns.Add(new MetaColumn(depthColumn, MetaColumnType.Int32, false, null));
			a.PrimaryKey = new MetaPrimaryKey(new[] { descendantColumn, ancestorColumn });
			CreateTable(a);

			// After insert trigger to insert new records for connection to ancestors and itself.
			var trigger = string.Format(@"
                CREATE TRIGGER {7} AFTER INSERT ON {0}
                BEGIN
                    INSERT INTO {3} ({4},{5},{6}) SELECT NEW.{1}, NEW.{1}, COALESCE((SELECT {6} FROM {3} WHERE {4} = {5} AND NEW.{2} = {4}), -1) + 1;
                    INSERT INTO {3} ({4},{5},{6}) SELECT NEW.{1}, {5}, {6} FROM {3} WHERE {4} = NEW.{2};
                END
            ", QuoteTable(table), QuoteColumn(idColumn), QuoteColumn(parentColumn), QuoteTable(ancestorView), QuoteColumn(descendantColumn), QuoteColumn(ancestorColumn), QuoteColumn(depthColumn), QuoteColumn(table.Name + "_RecursiveInsert"));
			// On insert, the first statement adds the row's self link with depth one more than the
			// parent's self link, or 0 when none is found; the second copies each of the parent's
			// links with depth unchanged. Root R gives (R,R,0), then child C of R gives (C,C,1)
			// and (C,R,0).
			Exec(trigger);

			// Delete trigger.
			trigger = string.Format(@"
                CREATE TRIGGER {4} BEFORE DELETE ON {0}
                BEGIN
                    DELETE FROM {2} WHERE {3} = OLD.{1};
                END
            ", QuoteTable(table), QuoteColumn(idColumn), QuoteTable(ancestorView), QuoteColumn(descendantColumn), QuoteColumn(table.Name + "_RecursiveDelete"));
			// Before a row is deleted, every link in which it is the descendant is removed.
			Exec(trigger);

			// Update of parent column not supported (not sure what the semantics should be yet).
			trigger = string.Format(@"
                CREATE TRIGGER {2} BEFORE UPDATE OF {1} ON {0}
                BEGIN
                    SELECT RAISE(ROLLBACK, 'Updating of parent columns via SQLite triggers is not yet implemented.');
                END
            ", QuoteTable(table), QuoteColumn(parentColumn), QuoteColumn(table.Name + "_RecursiveUpdateBroken"));
			// Any update touching the parent column aborts with RAISE(ROLLBACK), which rolls back
			// the whole transaction.
			Exec(trigger);
		}

		public override IEnumerable<MetaUniqueConstraint> GetUniqueConstraints(MetaTableName table)
		{
			var uniqueIndexNames = new List<string>();
			using (var command = CreateCommand("pragma index_list(" + QuoteTable(table) + ")"))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// Only indexes flagged unique become constraints; GetIndexes handles the rest.
					if (NullableConverter.ToNullableBool(reader.GetValue(reader.GetOrdinal("unique"))) == true)
					{
						uniqueIndexNames.Add(reader.GetString(reader.GetOrdinal("name")));
					}
				}
			}

			var constraints = new List<MetaUniqueConstraint>();
			foreach (var indexName in uniqueIndexNames)
			{
				var columns = new List<Tuple<int, string>>();
				using (var command = CreateCommand("pragma index_info(" + QuoteColumn(indexName) + ")"))
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// seqno gives each column's position in the index and is used to restore
						// column order.
						columns.Add(new Tuple<int, string>(Convert.ToInt32(reader.GetValue(reader.GetOrdinal("seqno"))), reader.GetString(reader.GetOrdinal("name"))));
					}
				}
				constraints.Add(new MetaUniqueConstraint(columns.OrderBy(c => c.Item1).Select(c => c.Item2)) { ConstraintName = indexName });
			}

			var pkey = GetPrimaryKey(table);
			if (pkey != null)
			{
				// SQLite backs a primary key other than INTEGER PRIMARY KEY with its own unique
				// index, so a unique index whose columns sorted by name quote the same as the key
				// is removed; key (A,B) hides a unique index on B,A.
				constraints.RemoveMatching(u => QuoteColumns(u.Columns.OrderBy(c => c)) == QuoteColumns(pkey.Columns));
			}

			return constraints;
		}

		public override IEnumerable<MetaIndex> GetIndexes(MetaTableName table)
		{
			var indexNames = new List<string>();
			using (var command = CreateCommand("pragma index_list(" + QuoteTable(table) + ")"))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// Comparing with false skips unique indexes and any row whose flag converts to
					// null.
					if (NullableConverter.ToNullableBool(reader.GetValue(reader.GetOrdinal("unique"))) == false)
					{
						indexNames.Add(reader.GetString(reader.GetOrdinal("name")));
					}
				}
			}

			var indexes = new List<MetaIndex>();
			foreach (var indexName in indexNames)
			{
				var columns = new List<Tuple<int, string>>();
				using (var command = CreateCommand("pragma index_info(" + QuoteColumn(indexName) + ")"))
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						columns.Add(new Tuple<int, string>(Convert.ToInt32(reader.GetValue(reader.GetOrdinal("seqno"))), reader.GetString(reader.GetOrdinal("name"))));
					}
				}
				// Each index keeps its SQLite name; RecreateTable clears these names before
				// recreating tables.
				indexes.Add(new MetaIndex(columns.OrderBy(c => c.Item1).Select(c => c.Item2)) { IndexName = indexName });
			}

			return indexes;
		}

		protected override MetaDefaultValue TranslateDatabaseDefaultToMetaDefaultValue(MetaColumnType columnType, object value)
		{
			if (columnType.IsStringType && value is string)
			{
				var str = value as string;
				// String defaults must arrive quoted, for example 'O''Neil' becomes O'Neil. A
				// string shorter than two characters, or one that is not quoted, throws here.
				if (str.Length >= 2 && str.StartsWith("'") && str.EndsWith("'"))
				{
					return new MetaDefaultValue(MetaDefaultValueType.String, str.Substring(1, str.Length - 2).Replace("''", "'"));
				}
				throw new Exception("Unknown format for SQLite string default: " + value);
			}

			// A DateTime column defaulting to CURRENT_TIMESTAMP maps to the shared CurrentDateTime
			// value, the reverse of GetDefaultValue; anything else falls to the base translation.
			if (columnType.DbType == MetaDbType.DateTime && value as string == "CURRENT_TIMESTAMP")
			{
				return MetaDefaultValue.CurrentDateTime;
			}

			return base.TranslateDatabaseDefaultToMetaDefaultValue(columnType, value);
		}

		public override string SampleConnectionString
		{
			// Shows the format with an empty file name, giving Data Source= with nothing after it.
			get { return BuildConnectionString(""); }
		}

		public override string LengthFunction
		{
			get { return "length"; }
		}

		public override int MaxIdentifierLength
		{
			get { return 128; }
		}

		protected override bool IsInternalTable(MetaTableName tableName)
		{
			// Names such as sqlite_sequence, which SQLite creates for AUTOINCREMENT tables, count
			// as internal.
			return tableName.Name.StartsWith("sqlite_");
		}

		public override void CreateTrigger(MetaTrigger trigger)
		{
			// The parts go to Exec as separate strings; with timing After and event Insert the
			// second part reads After Insert ON followed by the table name.
			var statements = new[] {
				"CREATE TRIGGER " + QuoteColumn(trigger.TriggerName()),
				trigger.Timing + " " + trigger.Event + " ON " + trigger.TableName(this),
				"FOR EACH ROW",
				"BEGIN",
				trigger.Body,
				"END;",
			};
			Exec(statements);
		}

		public override void DeleteTrigger(MetaTrigger trigger)
		{
			var statements = new[] {
				"DROP TRIGGER IF EXISTS " + QuoteColumn(trigger.TriggerName()) + ";",
			};
			Exec(statements);
		}
	}
}
