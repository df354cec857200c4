/*
 * Provider registered under identifier PostgreSQL; DatabaseFactory matches it ignoring case and
 * creates a DatabasePostgreSQL from the connection string.
 */
using System.Data.Common;

using NHibernate.Dialect;
using Npgsql;

namespace MelveTec
{
    public class DatabasePostgreSQLProvider : IDatabaseProvider
    {
        public string Identifier { get { return "PostgreSQL"; } }
        public string Name { get { return "PostgreSQL"; } }

        public Database CreateDatabase(string connectionString)
        {
            return new DatabasePostgreSQL(connectionString);
        }
    }

}
