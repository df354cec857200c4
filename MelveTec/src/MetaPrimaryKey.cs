/*
 * Describes a primary key as an ordered list of column names with an optional constraint name. A
 * key is built from names, from an NHibernate mapping, or read from a Database through Create.
 * SqlDefinition renders the constraint clause through that Database. Equality compares the column
 * lists in order and ignores the constraint name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaPrimaryKey
	{
		protected string _ConstraintName;
		protected List<string> _Columns;

		public string ConstraintName 
		{ 
			get { return _ConstraintName; }
			set
			{
				// null is allowed and means "no name", which SqlDefinition then omits. An empty
				// string is rejected.
				if (value == "")
					throw new ArgumentException("Primary Key Constraint Name cannot be an empty string.");
				_ConstraintName = value;
			}
		}
		/// <summary>
		/// Returns a copy, so callers cannot change the stored list.
		/// </summary>
		public string[] Columns { get { return _Columns.ToArray(); } }

		public MetaPrimaryKey(params string[] columns)
		{
			_Columns = new List<string>();
			_Columns.AddRange(columns);
		}

		/// <summary>
		/// Rejects a key with no columns, although the params constructor accepts an empty list.
		/// </summary>
		internal MetaPrimaryKey(NHibernate.Mapping.PrimaryKey primaryKey)
		{
			if (primaryKey.Columns.Count == 0)
				throw new ArgumentException("Cannot have a primary key with zero columns.");

			_Columns = new List<string>();
			foreach (var col in primaryKey.Columns)
			{
				_Columns.Add(col.Name);
			}
		}

		public override string ToString()
		{
			var retVal = "Primary Key:" + Environment.NewLine;
			retVal += "    " + Columns.StringJoin(", ") + Environment.NewLine;
			return retVal;
		}

		public static MetaPrimaryKey Create(Database database, MetaTableName table)
		{
			return database.GetPrimaryKey(table);
		}

		public string SqlDefinition(Database database)
		{
			return string.Format("{0} PRIMARY KEY ({1})",
				string.IsNullOrEmpty(ConstraintName) ? "" : "CONSTRAINT " + database.QuoteColumn(ConstraintName),
				database.QuoteColumns(Columns));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (GetType() != obj.GetType())
				return false;

			var other = obj as MetaPrimaryKey;
			// Order matters: (A, B) is not equal to (B, A). The XOR hash gives both the same
			// value, which stays consistent with this check.
			return QuoteAndJoin(Columns) == QuoteAndJoin(other.Columns);
		}

		private string QuoteAndJoin(IEnumerable<string> elements)
		{
			// Double quotes are doubled before the names are joined with commas to build the
			// comparison string.
			return elements.Select(e => e.Replace("\"", "\"\""))
							.StringJoin(",");
		}

		public override int GetHashCode()
		{
			int hashCode = 0;
			foreach (string column in Columns)
				hashCode ^= column.GetHashCode();
			return hashCode;
		}

		public static bool operator ==(MetaPrimaryKey left, MetaPrimaryKey right)
		{
			if ((object)left == null && (object)right == null)
				return true;
			if ((object)left == null || (object)right == null)
				return false;

			return left.Equals(right);
		}

		public static bool operator !=(MetaPrimaryKey left, MetaPrimaryKey right)
		{
			return !(left == right);
		}
	}
}
