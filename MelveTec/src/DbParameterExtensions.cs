/*
 * Copies a parameter's name, type, size, direction, nullability, source-column mapping and value
 * onto another DbParameter; precision and scale are not among the copied properties.
 */
using System.Data.Common;

namespace MelveTec
{
    public static class DbParameterExtensions
    {
        public static void CopyTo(this DbParameter parameter, DbParameter newParam)
        {
            newParam.ParameterName = parameter.ParameterName;
            newParam.DbType = parameter.DbType;
            newParam.Size = parameter.Size;
            newParam.Direction = parameter.Direction;
            newParam.IsNullable = parameter.IsNullable;
            newParam.SourceColumn = parameter.SourceColumn;
            newParam.SourceColumnNullMapping = parameter.SourceColumnNullMapping;
            newParam.SourceVersion = parameter.SourceVersion;
            newParam.Value = parameter.Value;
        }
    }
}
