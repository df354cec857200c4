/*
 * Describes a foreign key constraint from a list of columns in one table to a list of columns in a
 * referenced table. Columns and ReferencedColumns are paired by position. A key can be built by
 * hand, copied, or read from an NHibernate mapping. SqlDefinition renders the constraint clause
 * through a Database. Create and Delete ask the database to add or drop it. Identity is the
 * Identifier string, which sorts the column pairs, so equality ignores pair order and the
 * constraint name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaForeignKey : MetaObject
	{
		protected MetaTableName _Table;
		protected List<string> _Columns;
		protected List<string> _ReferencedColumns;
		protected MetaTableName _ReferencedTable;

		public string ConstraintName { get; protected set; }
		/// <summary>
		/// Among the constructors shown, only the copy constructor sets this. SqlDefinition lets
		/// the database replace it with its own default.
		/// </summary>
		internal MetaForeignKeyDeferrability Deferrability { get; set; }

		/// <summary>
		/// Every constructor assigns through this setter, so a null table throws ArgumentException
		/// during construction.
		/// </summary>
		public MetaTableName Table
		{
			get { return _Table; }
			set
			{
				if (value == null)
					throw new ArgumentException("Foreign Key Table cannot be null.");
				_Table = value;
			}
		}

		/// <summary>
		/// Returns the stored list itself, whereas ReferencedColumns returns a copied array.
		/// </summary>
		public IEnumerable<string> Columns { get { return _Columns; } }

		public IEnumerable<string> ReferencedColumns { get { return _ReferencedColumns.ToArray(); } }

		public MetaTableName ReferencedTable
		{
			get { return _ReferencedTable; }
			set
			{
				if (value == null)
					throw new ArgumentException("Foreign Key Referenced Table cannot be null.");
				_ReferencedTable = value;
			}
		}

		/// <summary>
		/// Copies the name, tables, columns and Deferrability. The column sequences are copied
		/// again into new lists.
		/// </summary>
		public MetaForeignKey(MetaForeignKey original)
			: this(original.ConstraintName, original.Table, original.Columns, original.ReferencedTable, original.ReferencedColumns)
		{
			Deferrability = original.Deferrability;
		}

		public MetaForeignKey(MetaTableName table, IEnumerable<string> columns, MetaTableName foreignTable, IEnumerable<string> foreignColumns)
		{
			Table = table;
			_Columns = columns.ToList();
			ReferencedTable = foreignTable;
			_ReferencedColumns = foreignColumns.ToList();
		}

		public MetaForeignKey(string constraintName, MetaTableName table, IEnumerable<string> columns, MetaTableName foreignTable, IEnumerable<string> foreignColumns)
			: this(table, columns, foreignTable, foreignColumns)
		{
			ConstraintName = constraintName;
		}

		public MetaForeignKey(MetaTableName table, string column, MetaTableName foreignTable, string foreignColumn)
		{
			Table = table;
			_Columns = new string[] { column }.ToList();
			ReferencedTable = foreignTable;
			_ReferencedColumns = new string[] { foreignColumn }.ToList();
		}

		public MetaForeignKey(string constraintName, MetaTableName table, string column, MetaTableName foreignTable, string foreignColumn)
			: this(table, column, foreignTable, foreignColumn)
		{
			ConstraintName = constraintName;
		}

		/// <summary>
		/// Local columns come from the mapping's key columns. Referenced columns come from the
		/// referenced table's primary key. ConstraintName stays null, so SqlDefinition omits the
		/// CONSTRAINT clause.
		/// </summary>
		internal MetaForeignKey(NHibernate.Mapping.ForeignKey foreignKey)
		{
			_Columns = new List<string>();
			foreach (var col in foreignKey.Columns)
			{
				_Columns.Add(col.Name);
			}

			Table = new MetaTableName(foreignKey.Table.Schema, foreignKey.Table.Name);

			_ReferencedColumns = new List<string>();
			foreach (var col in foreignKey.ReferencedTable.PrimaryKey.Columns)
			{
				_ReferencedColumns.Add(col.Name);
			}

			ReferencedTable = new MetaTableName(foreignKey.ReferencedTable.Schema, foreignKey.ReferencedTable.Name);
		}

		public override string ToString()
		{
			var retVal = "Foreign Key From: " + Table + " To: " + ReferencedTable + Environment.NewLine;
			// Assumes ReferencedColumns is at least as long as Columns; otherwise ElementAt
			// throws.
			for (int i = 0; i < Columns.Count(); ++i)
			{
				retVal += "    " + Columns.ElementAt(i) + " -> " + ReferencedColumns.ElementAt(i) + Environment.NewLine;
			}
			return retVal;
		}

		public string SqlDefinition(Database database)
		{
			// With no constraint name the text starts with a space. NotDeferrable leaves a
			// trailing space.
			return string.Format("{0} FOREIGN KEY ({1}) REFERENCES {2} ({3}) {4}", 
				string.IsNullOrEmpty(ConstraintName) ? "" : "CONSTRAINT " + database.QuoteColumn(ConstraintName),
				database.QuoteColumns(Columns),
				database.QuoteTable(ReferencedTable),
				database.QuoteColumns(ReferencedColumns),
				DeferrabilityDefinition(database.GetDefaultDeferability(Deferrability)));
		}

		/// <summary>
		/// Maps the deferrability to SQL text. NotDeferrable gives no text, because it adds nothing
		/// to the definition.
		/// </summary>
		private string DeferrabilityDefinition(MetaForeignKeyDeferrability deferrability)
		{
			switch (deferrability)
			{
				case MetaForeignKeyDeferrability.NotDeferrable:
					return ""; // We don't need to include this since the serialized values will be the same
				case MetaForeignKeyDeferrability.DeferrableInitiallyImmediate:
					return "DEFERRABLE INITIALLY IMMEDIATE";
				case MetaForeignKeyDeferrability.DeferrableInitiallyDeferred:
					return "DEFERRABLE INITIALLY DEFERRED";
				default:
					throw new NotImplementedException("Unknown deferrability: " + Deferrability);
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (GetType() != obj.GetType())
				return false;

			// Two keys are equal when their sorted Identifier strings match, regardless of
			// constraint name or deferrability.
			return Identifier.Equals(((MetaForeignKey) obj).Identifier);
		}

		public override int GetHashCode()
		{
			// XOR makes the hash independent of column order. It also cancels out any name that
			// appears an even number of times across both lists.
			int hashCode = ReferencedTable.GetHashCode();
			foreach (var column in Columns)
				hashCode ^= column.GetHashCode();
			foreach (var column in ReferencedColumns)
				hashCode ^= column.GetHashCode();
			return hashCode;
		}

		public static bool operator ==(MetaForeignKey left, MetaForeignKey right)
		{
			if ((object)left == null && (object)right == null)
				return true;
			if ((object)left == null || (object)right == null)
				return false;

			return left.Equals(right);
		}

		public static bool operator !=(MetaForeignKey left, MetaForeignKey right)
		{
			return !(left == right);
		}

		public override string Identifier
		{
			get
			{
				// Sorting by local column name makes the pairs order-independent. Columns [B, A]
				// referencing [X, Y] produce "…B.A.To.…X.Y"'s sorted form "…A.B.To.…Y.X". A
				// repeated local column name makes Add throw.
				var sortedColumns = new System.Collections.Generic.SortedDictionary<string, string>();
				for (int i = 0; i < Columns.Count(); ++i)
				{
					sortedColumns.Add(Columns.ElementAt(i), ReferencedColumns.ElementAt(i));
				}
				// It could be argued that ToString() is more correct here since we're using a string, but we need to use the actual name
				// so that the proper case shows on a case-sensitive database.
				return "ForeignKey." + Table.Identifier + "." + QuoteAndJoin(sortedColumns.Keys) + ".To." + ReferencedTable.Identifier + "." + QuoteAndJoin(sortedColumns.Values);
			}
		}

		private string QuoteAndJoin(IEnumerable<string> elements)
		{
			// Doubles any embedded double quote before passing the names to StringJoin with a "."
			// separator.
			return elements.Select(e => e.Replace("\"", "\"\"")).StringJoin(".");
		}

		public override void Create(Database database)
		{
			database.CreateForeignConstraint(this);
		}

		/// <summary>
		/// Always reports that no update is needed, and Update does nothing.
		/// </summary>
		public override bool UpdateRequired(Database database, MetaObject oldObject)
		{
			return false;
		}

		public override void Update(Database database, MetaObject oldObject)
		{
		}

		public override void Delete(Database database)
		{
			database.DropForeignConstraint(this);
		}
	}
}
