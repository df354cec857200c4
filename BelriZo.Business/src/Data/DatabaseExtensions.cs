/*
 * Adds Database extension methods that compare DatabaseType with a fixed provider name, so callers
 * can branch on the backend.
 */
using MelveTec;

namespace BelriZo.Business.Data
{
    public static class DatabaseExtensions
    {
        /// <summary>
        /// The == comparison is ordinal and case-sensitive, so a null DatabaseType yields false,
        /// but a null db throws.
        /// </summary>
        public static bool IsSqlite(this Database db)
        {
            return db.DatabaseType == "SQLite";
        }

        public static bool IsPostgres(this Database db)
        {
            return db.DatabaseType == "PostgreSQL";
        }

        public static bool IsMssql(this Database db)
        {
            return db.DatabaseType == "MSSQL";
        }
    }
}
