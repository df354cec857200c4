/*
 * Builds a list of unique constraints either from a live table or from an NHibernate mapping;
 * ToString concatenates the constraints' own lines.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate.Mapping;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaUniqueConstraintCollection : List<MetaUniqueConstraint>
	{
		public MetaUniqueConstraintCollection() { }

		public MetaUniqueConstraintCollection(Database database, MetaTableName tableName)
		{
			AddRange(database.GetUniqueConstraints(tableName));
		}

		/// <summary>
		/// Multi-column unique keys come first, then a single-column constraint for each column
		/// marked unique, so a column that appears in both produces two entries.
		/// </summary>
		public MetaUniqueConstraintCollection(IEnumerable<NHibernate.Mapping.UniqueKey> uniqueKeys, IEnumerable<Column> columns)
		{
			foreach (var uk in uniqueKeys)
			{
				Add(new MetaUniqueConstraint(uk.Columns.Select(c => c.Name)));
			}

			foreach (var c in columns)
			{
				if (c.IsUnique)
				{
					Add(new MetaUniqueConstraint(new string[] { c.Name }));
				}
			}
		}

		public override string ToString()
		{
			string ret = "";

			foreach (var uc in this)
			{
				ret += uc.ToString();
			}
			return ret;
		}
	}
}
