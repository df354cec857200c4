/*
 * Provider registered under identifier SQLite; DatabaseFactory matches it ignoring case and
 * creates a DatabaseSQLite from the connection string.
 */
using System.Data.Common;

using NHibernate.Dialect;
using Npgsql;
using System.Data.SqlClient;

namespace MelveTec
{
    public class DatabaseSQLiteProvider : IDatabaseProvider
    {
        public string Identifier { get { return "SQLite"; } }
        public string Name { get { return "SQLite"; } }

        public Database CreateDatabase(string connectionString)
        {
            return new DatabaseSQLite(connectionString);
        }
    }
}
