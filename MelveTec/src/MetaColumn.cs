/*
 * Describes a table column by name, type, nullability and default, and renders its SQL column
 * definition for a given Database; columns are built by hand or from an NHibernate mapping column.
 * MetaColumnCollection keeps columns in list order and finds them by exact, case-sensitive name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace MelveTec
{
	public class MetaColumn
	{
		protected string _Name;
		protected MetaColumnType _Type;

		public string Name
		{
			get { return _Name; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentException("Column Name cannot be null or empty.");
				_Name = value;
			}
		}
		public MetaColumnType Type
		{
			get { return _Type; }
			set
			{
				if (value == null)
					throw new ArgumentException("Column Type cannot be null.");
				_Type = value;
			}
		}
		public bool Nullable { get; set; }
		public MetaDefaultValue DefaultValue { get; set; }

		public MetaColumn(string name, MetaColumnType type, bool nullable = false, MetaDefaultValue defaultValue = null)
		{
			Name = name;
			Type = type;
			Nullable = nullable;
			DefaultValue = defaultValue;
		}

		/// <summary>
		/// Type must be set before the default, because MetaDefaultValue.Create reads it.
		/// </summary>
		internal MetaColumn(NHibernate.Mapping.Column column, NHibernate.Engine.IMapping mapping)
		{
			Name = column.Name;
			Type = new MetaColumnType(column, mapping);
			Nullable = column.IsNullable;
			DefaultValue = MetaDefaultValue.Create(Type, column);
		}

		/// <summary>
		/// Appends quoted name and type SQL, then NOT NULL when not nullable, then DEFAULT with the
		/// default's SQL when one is set.
		/// </summary>
		public string SqlDefinition(Database database)
		{
			string val = database.QuoteColumn(Name) + " " + Type.SqlDefinition(database);

			if (!Nullable)
				val += " NOT NULL";
			if (DefaultValue != null)
				val += " DEFAULT " + DefaultValue.SqlDefinition(database);

			return val;
		}

		public override string ToString()
		{
			return Name + ": " + Type + Environment.NewLine;
		}
	}

	public class MetaColumnCollection : List<MetaColumn>
	{
		/// <summary>
		/// Searches in order by exact name; a missing column throws IndexOutOfRangeException
		/// instead of returning null.
		/// </summary>
		public MetaColumn this[string column]
		{
			get
			{
				foreach (var col in this)
					if (col.Name == column)
						return col;
				throw new IndexOutOfRangeException("Could not find column in collection: " + column);
			}
		}

		public MetaColumnCollection()
		{
		}

		internal MetaColumnCollection(IEnumerable<NHibernate.Mapping.Column> columns, NHibernate.Engine.IMapping mapping)
		{
			foreach (var column in columns)
				Add(new MetaColumn(column, mapping));
		}

		public string[] ToStringArray()
		{
			return this.Select(c => c.Name).ToArray();
		}

		public override string ToString()
		{
			string val = "Columns:" + Environment.NewLine;
			foreach (MetaColumn col in this)
				val += col.ToString().Indent(4);
			return val;			
		}

		public bool Contains(string columnName)
		{
			foreach (var col in this)
				if (col.Name == columnName)
					return true;
			return false;
		}

		public void Remove(string columnName)
		{
			foreach (var col in this)
			{
				if (col.Name == columnName)
				{
					// Returning right away matters: continuing the foreach over the modified list
					// would throw, and only the first match is removed.
					Remove(col);
					return;
				}
			}
			throw new Exception("Column not found in collection: " + columnName);
		}
	}
}
