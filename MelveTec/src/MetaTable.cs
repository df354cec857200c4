/*
 * Models one table's schema (columns, primary key, unique constraints and indexes), built empty,
 * read from a live database, or derived from an NHibernate mapping table. Create emits one CREATE
 * TABLE statement and then adds the indexes. Update migrates an old table to this shape in a fixed
 * order: clear a changed primary key, drop vanished constraints and indexes, rename removed
 * columns, add new columns, restore the key, add indexes, convert changed columns, then add
 * constraints. Delete renames the table with an "_obsolete" suffix, and tables named that way
 * report themselves as unmanaged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Pleasant.Extensions;
using NHibernate.Dialect;

namespace MelveTec
{
	public class MetaTable : MetaObject
	{
		public MetaTableName Name { get; set; }

		public MetaColumnCollection Columns { get; protected set; }

		public MetaPrimaryKey PrimaryKey { get; set; }

		public MetaUniqueConstraintCollection UniqueConstraints { get; protected set; }

		public MetaIndexCollection Indexes { get; protected set; }

		public MetaTable(MetaTableName name)
		{
			Name = name;
			Columns = new MetaColumnCollection();
			UniqueConstraints = new MetaUniqueConstraintCollection();
			Indexes = new MetaIndexCollection();
		}

		/// <summary>
		/// Reads the current shape of an existing table, so the result can serve as the old object
		/// passed to Update.
		/// </summary>
		public MetaTable(Database database, MetaTableName table)
		{
			Name = table;
			Columns = database.GetColumns(table);
			PrimaryKey = MetaPrimaryKey.Create(database, table);
			UniqueConstraints = new MetaUniqueConstraintCollection(database, table);
			Indexes = new MetaIndexCollection(database, table);
		}

		/// <summary>
		/// Besides the mapped indexes, each foreign key contributes an index over its columns in
		/// name order, passed to AddIfNotContains rather than added directly.
		/// </summary>
		internal MetaTable(NHibernate.Mapping.Table table, NHibernate.Engine.IMapping mapping)
		{
			Name = new MetaTableName(table.Schema, table.Name);
			Columns = new MetaColumnCollection(table.ColumnIterator, mapping);
			if (table.PrimaryKey != null)
			{
				PrimaryKey = new MetaPrimaryKey(table.PrimaryKey);
			}
			UniqueConstraints = new MetaUniqueConstraintCollection(table.UniqueKeyIterator, table.ColumnIterator);
			Indexes = new MetaIndexCollection(table.IndexIterator);
			foreach (var fk in table.ForeignKeyIterator)
			{
				var metaFK = new MetaForeignKey(fk);
				var fkIndex = new MetaIndex(metaFK.Columns.OrderBy(c => c));
				Indexes.AddIfNotContains(fkIndex);
			}
		}

		public override string ToString()
		{
			string ret = "Table: " + Name + Environment.NewLine;
			ret += Columns.ToString().Indent(4);
			if (PrimaryKey != null)
			{
				ret += PrimaryKey.ToString().Indent(4);
			}
			ret += UniqueConstraints.ToString().Indent(4);
			ret += Indexes.ToString().Indent(4);

			return ret;
		}

		/// <summary>
		/// Columns present before but absent now are not dropped: each is made nullable and then
		/// renamed by appending "_obsolete".
		/// </summary>
		private void RemoveOldColumns(Database database, MetaColumnCollection oldColumns)
		{
			var newColumnNames = new HashSet<string>(Columns.Select(c => c.Name));
			foreach (var oldColumn in oldColumns)
			{
				// if the column is both obselete and missing, then we can presume a previous
				// version of Pleasant crashed while removing old columns, and ignore it.
				if (!oldColumn.Name.EndsWith("_obsolete") && !oldColumn.Name.StartsWith("__sys") && !newColumnNames.Contains(oldColumn.Name))
				{
					string newName = oldColumn.Name + "_obsolete";
					// The suffix keeps growing until it clashes with no old column name; for
					// example "Age" beside an existing "Age_obsolete" becomes
					// "Age_obsolete_obsolete".
					while (oldColumns.Contains(newName))
					{
						newName = newName + "_obsolete";
					}
					// Clearing NOT NULL first means inserts that no longer supply this column are
					// not rejected after the rename.
					database.AlterNotNullConstraint(Name, oldColumn.Name, true);
					database.RenameColumn(Name, oldColumn.Name, newName);
				}
			}
		}

		/// <summary>
		/// Creates each current column whose name is missing from the old table; existing columns
		/// are left to ModifyColumns.
		/// </summary>
		private void AddNewColumns(Database database, MetaColumnCollection oldColumns)
		{
			var oldColumnNames = new HashSet<string>(oldColumns.Select(c => c.Name));
			foreach (var column in Columns)
			{
				if (!oldColumnNames.Contains(column.Name))
				{
					database.CreateColumn(Name, column);
				}
			}
		}

		/// <summary>
		/// Counts non-null values, so this returns true both for an empty table and for a column
		/// holding only nulls.
		/// </summary>
		private bool ColumnIsEmpty(Database database, string column)
		{
			using (var command = database.CreateCommand())
			{
				command.CommandText = "select count(*) from " + database.QuoteTable(Name) + " where " + database.QuoteColumn(column) + " is not null";
				return Convert.ToInt64(command.ExecuteScalar()) == 0;
			}
		}

		/// <summary>
		/// A type change is done by renaming the column to "&lt;name&gt;_Temp", creating the new
		/// column, copying values row by row keyed on the primary key, and dropping the temporary
		/// column. Default and nullability changes are applied afterwards.
		/// </summary>
		private void ModifyColumns(Database database, MetaColumnCollection oldColumns)
		{
			foreach (var column in Columns)
			{
				if (oldColumns.Contains(column.Name))
				{
					var oldColumn = oldColumns[column.Name];

					if (column.Type != oldColumn.Type)
					{

						// Incompatible types are allowed only when there is no non-null data to
						// carry over; the new column is then created and left empty.
						if (!column.Type.IsConvertibleFrom(oldColumn.Type)
							&& !ColumnIsEmpty(database, oldColumn.Name))
						{
							throw new NotImplementedException("Transformation between incompatible columns not yet implemented: " + Name + "." + oldColumn.Name + " " + oldColumn.Type + " to " + column.Type);
						}

						var primaryKey = database.GetPrimaryKey(Name);
						if (primaryKey == null)
						{
							// The row-by-row copy needs primary key values to find each row, so
							// keyless tables are refused.
							throw new Exception("Can't update column types on tables without a primary key.");
						}

						// Shrinking a string column first checks the longest stored value; with a
						// new length of 20 and a longest value of 25, this throws. The result is
						// null or DBNull when there are no values.
						if (column.Type.IsStringType && oldColumn.Type.IsStringType && column.Type.StringLength < oldColumn.Type.StringLength)
						{
							// make sure the column isn't too long
							using (var command = database.CreateCommand())
							{
								command.CommandText = String.Format("select max(strLen) as maxStrLen from (select {0}({1}) as strLen from {2}) as t", database.LengthFunction, database.QuoteColumn(oldColumn.Name), database.QuoteTable(Name));
								var maxLen = command.ExecuteScalar();
								if (maxLen != null && !(maxLen is DBNull) && Convert.ToInt32(maxLen) > column.Type.StringLength)
								{
									throw new Exception("Can't update column: existing string data is longer than new column length");
								}
							}
						}

						string tempColName = oldColumn.Name + "_Temp";
						if (database.ColumnExists(Name, tempColName))
						{
							throw new Exception("Temporary column already exists: " + tempColName);
						}

						database.RenameColumn(Name, oldColumn.Name, tempColName);

						bool wasNullable = column.Nullable;
						// The new column starts empty, so NOT NULL is applied only after the copy.
						// This mutates the column object, which is restored further down.
						if (!wasNullable)
						{
							//New column needs to be nullable so we can transform the temporary data and load it into the new column
							column.Nullable = true;
						}

						database.CreateColumn(Name, column);

						if (column.Type.IsConvertibleFrom(oldColumn.Type))
						{
							// transform the data en-masse
							using (var command = database.CreateCommand())
							{
								// Selects the temporary value as column 0, followed by the key
								// columns, so that updateRow[0] below is the value to copy.
								command.CommandText = "select " + database.QuoteColumn(tempColName) + "," + database.QuoteColumns(primaryKey.Columns) + " from " + database.QuoteTable(Name);
								var updateList = command.ExecuteDataTable();
								foreach (DataRow updateRow in updateList.Rows)
								{
									using (var updateCommand = database.CreateCommand())
									{
										// Key values are bound as parameters, giving one WHERE
										// clause per row that matches on every key column.
										string pkClause = primaryKey.Columns.Select(c => database.QuoteColumn(c) + "=" + updateCommand.Parameter(updateRow[c])).StringJoin(" and ");
										updateCommand.CommandText = String.Format("update {0} set {1}={2}newValue where " + pkClause, database.QuoteTable(Name), database.QuoteColumn(column.Name), database.ParameterPrefix);
										updateCommand.CreateParameter("newValue", updateRow[0]);
										updateCommand.ExecuteNonQuery();
									}
								}
							}
						}

						database.DropColumn(Name, tempColName);

						if (!wasNullable)
						{
							column.Nullable = false;
							database.AlterNotNullConstraint(Name, column.Name, false);
						}
					}

					if (column.DefaultValue != oldColumn.DefaultValue)
					{
						database.AlterDefault(Name, column.Name, column.DefaultValue);
					}

					// Because the old nullability is compared here, a type change that also
					// changes nullability gets its constraint applied both above and here.
					if (column.Nullable != oldColumn.Nullable)
					{
						database.AlterNotNullConstraint(Name, column.Name, column.Nullable);
					}
				}
			}
		}

		/// <summary>
		/// The given foreign keys are written inline in the CREATE TABLE statement, while indexes
		/// are created only once the table exists.
		/// </summary>
		public void Create(Database database, IEnumerable<MetaForeignKey> foreignKeys)
		{
			ValidateTable();

			// A null schema means the table is created under the database's default schema.
			if (Name.Schema != null && !database.SchemaExists(Name.Schema))
			{
				database.CreateSchema(Name.Schema);
			}

			string command = "CREATE TABLE " + database.QuoteTable(Name) + " (" + Environment.NewLine;

			foreach (var column in Columns)
			{
				command += column.SqlDefinition(database);
				command += "," + Environment.NewLine;
			}

			if (PrimaryKey != null)
			{
				// For SQLite, the table-level primary key clause is left out whenever any column
				// has an auto-increment type.
				if (!(database is DatabaseSQLite) || !Columns.Any(c => c.Type.IsAutoIncType))
				{
					command += PrimaryKey.SqlDefinition(database) + "," + Environment.NewLine;
				}
			}

			foreach (var foreignKey in foreignKeys)
			{
				command += foreignKey.SqlDefinition(database) + "," + Environment.NewLine;
			}

			// Constraints come from database.GetUniqueConstraints(this) rather than straight from
			// UniqueConstraints.
			foreach (var uniqueConstraint in database.GetUniqueConstraints(this))
			{
				command += database.UniqueConstraintSqlDefinition(uniqueConstraint) + "," + Environment.NewLine;
			}

			// Each entry above ends in "," plus a newline; this strips the final one, so "a
			// int,\n" becomes "a int" before the ")".
			command = command.Substring(0, command.Length - 1 - Environment.NewLine.Length);

			command += ")" + Environment.NewLine;

			database.Exec(command);

			database.CreateIndexes(this);
		}

		/// <summary>
		/// At most one Int64AutoInc column is allowed, and if present it must be the only primary
		/// key column and must not be nullable.
		/// </summary>
		private void ValidateTable()
		{
			var autoIncs = Columns.Where(c => c.Type.DbType == MetaDbType.Int64AutoInc).ToArray();
			if (autoIncs.Length > 1)
			{
				throw new Exception("Tables can only have one autoincrement column.");
			}
			else if (autoIncs.Length == 1)
			{
				if (PrimaryKey == null || PrimaryKey.Columns.Length != 1 || PrimaryKey.Columns[0] != autoIncs[0].Name)
				{
					throw new Exception("The autoincrement column must be the sole primary key column.");
				}

				if (autoIncs[0].Nullable)
				{
					throw new Exception("The autoincrement column must not be nullable.");
				}
			}
		}

		public override string Identifier
		{
			get { return Name.Identifier; }
		}

		public override bool IsManaged
		{
			get { return !Name.Name.EndsWith("_obsolete"); }
		}

		public override void Create(Database database)
		{
			Create(database, Enumerable.Empty<MetaForeignKey>());
		}

		/// <summary>
		/// Always true, so every table goes through Update, which works out the actual differences
		/// itself.
		/// </summary>
		public override bool UpdateRequired(Database database, MetaObject oldObject)
		{
			return true;
		}

		public override void Update(Database database, MetaObject oldObject)
		{
			ValidateTable();
			MetaTable oldTable = (MetaTable)oldObject;

			// The key is cleared before any column is renamed or converted, and a new key is set
			// again only after the new columns exist.
			if (PrimaryKey != oldTable.PrimaryKey)
			{
				database.AlterPrimaryConstraint(Name, null);
			}

			// find removed constraints
			foreach (var oldConstraint in oldTable.UniqueConstraints)
			{
				// Matching uses database.ConstraintsEquivalent with both tables, not
				// MetaUniqueConstraint.Equals.
				if (!UniqueConstraints.Any(constraint => database.ConstraintsEquivalent(this, constraint, oldTable, oldConstraint)))
				{
					database.DropUniqueConstraint(Name, oldConstraint);
				}
			}

			// find removed indexes
			foreach (var oldIndex in oldTable.Indexes)
			{
				if (!Indexes.Contains(oldIndex))
				{
					database.DropIndex(Name, oldIndex);
				}
			}

			// find removed columns
			RemoveOldColumns(database, oldTable.Columns);

			// find added columns
			AddNewColumns(database, oldTable.Columns);

			if (PrimaryKey != oldTable.PrimaryKey)
			{
				if (PrimaryKey != null)
				{
					foreach (string primaryKeyCol in PrimaryKey.Columns)
					{
						// Key columns that were nullable get NOT NULL before the key is added.
						// Marking the old column non-nullable too keeps ModifyColumns from
						// applying the same change again.
						if (oldTable.Columns.Contains(primaryKeyCol) && oldTable.Columns[primaryKeyCol].Nullable && !Columns[primaryKeyCol].Nullable)
						{
							database.AlterNotNullConstraint(Name, primaryKeyCol, false);
							oldTable.Columns[primaryKeyCol].Nullable = false;
						}
					}
				}

				database.AlterPrimaryConstraint(Name, PrimaryKey);
			}

			foreach (var newIndex in Indexes)
			{
				// New indexes are created after columns are added but before type conversion.
				if (!oldTable.Indexes.Contains(newIndex))
				{
					database.CreateIndex(Name, newIndex);
				}
			}

			// find modified columns
			ModifyColumns(database, oldTable.Columns);

			//Need to rebuild the unique constraints
			foreach (var newConstraint in UniqueConstraints)
			{
				if (!oldTable.UniqueConstraints.Any(constraint => database.ConstraintsEquivalent(this, newConstraint, oldTable, constraint)))
				{
					database.CreateUniqueConstraint(Name, newConstraint);
				}
			}
		}

		/// <summary>
		/// Renaming rather than dropping keeps the data, and the "_obsolete" name makes IsManaged
		/// false for the renamed table.
		/// </summary>
		public override void Delete(Database database)
		{
			// rename the table, in hopes that we can safely add a new table with the same name later
			database.RenameTable(Name, new MetaTableName(Name.Schema, Name.Name + "_obsolete"));
		}
	}
}
