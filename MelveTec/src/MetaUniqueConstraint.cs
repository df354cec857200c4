/*
 * Holds a unique constraint as an ordered, non-empty list of column names; an empty or null column
 * list is rejected at construction. Equality and hashing ignore both column order and
 * ConstraintName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaUniqueConstraint
	{
		protected List<String> _Columns;

		public string ConstraintName { get; set; }

		public String[] Columns { get { return _Columns.ToArray(); } }

		public MetaUniqueConstraint(IEnumerable<string> columns)
		{
			if (columns == null)
			{
				throw new ArgumentNullException("columns");
			}
			if (!columns.Any())
			{
				throw new ArgumentException("Cannot create a unique constraint with zero columns.");
			}

			_Columns = columns.ToList();
		}

		public MetaUniqueConstraint(params string[] columns)
			: this((IEnumerable<string>)columns)
		{
		}

		public override string ToString()
		{
			return "Unique Constraint: " + Columns.StringJoin(", ") + Environment.NewLine;
		}

		/// <summary>
		/// Compares sorted copies, so (A, B) equals (B, A), while differing counts or any differing
		/// name make the constraints unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ((obj == null) || GetType() != obj.GetType())
			{
				return false;
			}

			MetaUniqueConstraint other = (MetaUniqueConstraint)obj;

			if (this.Columns.Length != other.Columns.Length)
			{
				return false;
			}

			var thisArray = Columns.OrderBy(c => c).ToArray();
			var otherArray = other.Columns.OrderBy(c => c).ToArray();

			for (int i = 0; i < Columns.Length; i++)
			{
				if (thisArray[i] != otherArray[i])
				{
					return false;
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			// XOR is independent of order, which keeps the hash in step with the order-insensitive
			// Equals.
			int h = 0;

			foreach (var s in Columns)
			{
				h ^= s.GetHashCode();
			}

			return h;
		}

	}
}
