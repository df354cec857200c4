/*
 * Reads a string column by name and returns null, rather than calling GetString, when the column
 * holds DBNull.
 */
using System.Data;

namespace MelveTec
{
	public static class IDataReaderExtensions
	{
		public static string NullSafeGetString(this IDataReader reader, string columnName)
		{
			int ordinal = reader.GetOrdinal(columnName);
			if (reader.IsDBNull(ordinal))
				return null;
			return reader.GetString(ordinal);
		}

	}
}
