using System;
using NHibernate.Cfg;

namespace MelveTec
{
	public partial class NamingStrategy : INamingStrategy
	{
		/// <summary>
		/// Return the property name or propertyTableName
		/// </summary>
		public string PropertyToColumnName(string propertyName)
		{
			return propertyName;
		}

		/// <summary>
		/// Return a table name for an unqualified class name
		/// </summary>
		public string TableName(string tableName)
		{
			// A leading "DB" prefix is dropped from class names, e.g. "DBUser" maps to table
			// "User".
			if (tableName.StartsWith("DB")) tableName = tableName.Substring(2);
			return Quote(tableName);
		}

		/// <summary>
		/// Return the column name or foreign key
		/// </summary>
		public string ColumnName(string columnName)
		{
			return Quote(columnName);
		}

		/// <summary>
		/// Return a table name for a class name, as TableName does for its unqualified name
		/// </summary>
		public string ClassToTableName(string className)
		{
			return TableName(NHibernate.Util.StringHelper.Unqualify(className));
		}

		public string PropertyToTableName(string className, string propertyName)
		{
			return TableName(NHibernate.Util.StringHelper.Unqualify(propertyName));
		}

		public string LogicalColumnName(string columnName, string propertyName)
		{
			return string.IsNullOrEmpty(columnName) ? NHibernate.Util.StringHelper.Unqualify(propertyName) : columnName;
		}

		/// <summary>
		/// Wraps in backticks unless already wrapped at both ends, so quoting twice gives the same
		/// result.
		/// </summary>
		public string Quote(string identifier)
		{
		    return !identifier.StartsWith("`") || !identifier.EndsWith("`") ? "`" + identifier + "`" : identifier;
		}
	}
}
