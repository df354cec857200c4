/*
 * Reads a DataRow column as an object ready for a command parameter, turning null into
 * DBNull.Value.
 */
using System;
using System.Data;

namespace BelriZo.Business.Data
{
    public static class DataRowExtensions
    {
        public static object FieldRef<T>(this DataRow row, string columnName) where T : class
        {
            return (object)row.Field<T>(columnName) ?? DBNull.Value;
        }

        public static object FieldVal<T>(this DataRow row, string columnName) where T : struct
        {
            // Reading through T? makes a DBNull cell yield null instead of throwing, and that null
            // then maps back to DBNull.Value.
            return (object)row.Field<T?>(columnName) ?? DBNull.Value;
        }
    }
}
