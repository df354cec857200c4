/*
 * Provider registered under identifier MSSQL; DatabaseFactory matches this identifier ignoring
 * case and creates a DatabaseMSSQL for the given connection string.
 */
using System.Data.Common;

using NHibernate.Dialect;
using Npgsql;
using System.Data.SqlClient;

namespace MelveTec
{
    public class DatabaseMSSQLProvider : IDatabaseProvider
    {
        public string Identifier { get { return "MSSQL"; } }
        public string Name { get { return "Microsoft SQL Server"; } }

        public Database CreateDatabase(string connectionString)
        {
            return new DatabaseMSSQL(connectionString);
        }
    }
}
