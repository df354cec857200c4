/*
 * Presents the MetaTable entries of a shared MetaObjectCollection as a table collection, while
 * other object kinds stay in the same underlying store. Adds and removes go straight to that
 * store, and every lookup scans it again with LINQ. Integer indexing follows the store's
 * enumeration order and costs a linear walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaTableCollection : IEnumerable<MetaTable>
	{
		public MetaObjectCollection Objects { get; private set; }

		public MetaTableCollection(MetaObjectCollection objects)
		{
			Objects = objects;
		}

		private IEnumerable<MetaTable> Tables
		{
			get { return Objects.OfType<MetaTable>(); }
		}

		public MetaTable this[MetaTableName table]
		{
			get
			{
				// Returns null when no table matches; two tables with the same name make
				// SingleOrDefault throw InvalidOperationException.
				return Tables.SingleOrDefault(t => t.Name == table);
			}
		}

		public bool Contains(MetaTableName table)
		{
			return this[table] != null;
		}

		public void Remove(MetaTableName table)
		{
			if (!Contains(table))
			{
				throw new ArgumentException("Table is not in collection and cannot be removed: " + table);
			}

			// Removes the table from the underlying object store, not from a separate list.
			Objects.Remove(Tables.Single(t => t.Name == table));
		}

		public void AddRange(IEnumerable<MetaTable> tables)
		{
			Objects.AddRange(tables.Cast<MetaObject>());
		}

		public void Add(MetaTable table)
		{
			Objects.Add(table);
		}

		public IEnumerator<MetaTable> GetEnumerator()
		{
			return Tables.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public MetaTable this[int index]
		{
			get { return Tables.ElementAt(index); }
		}

		public override string ToString()
		{
			string ret = "Tables:" + Environment.NewLine;

			foreach (var table in Tables)
			{
				ret += table.ToString().Indent(4);
			}

			return ret;
		}
	}
}
