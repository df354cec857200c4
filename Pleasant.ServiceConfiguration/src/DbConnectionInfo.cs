using System;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Holds a database type and connection string; the type must be non-empty, the string may be
    /// null or empty.
    /// </summary>
    public class DbConnectionInfo
    {
        /// <summary>
        /// Returns the database type for this connection.  
        /// You may set this to one of the following values provided in <see cref="DatabaseConfiguration.SupportedDatabaseTypes"/> to have it picked up correctly.
        /// </summary>
        public string DatabaseType
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the connection string that should be used to connect to the database.
        /// </summary>
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Constructs a new instance of this data container.
        /// </summary>
        /// <param name="databaseType">The type of database connection.</param>
        /// <param name="connectionString">The connection string to use to connect to the database.  This may be empty for a valid configuration, if the service uses SQLite.</param>
        /// <exception cref="ArgumentNullException"><paramref name="databaseType"/> parameter is null or empty.</exception>
        public DbConnectionInfo(string databaseType, string connectionString)
        {
            // Throws ArgumentNullException even when the type is merely empty.
            if (String.IsNullOrEmpty(databaseType))
            {
                throw new ArgumentNullException("databaseType");
            }

            DatabaseType = databaseType;
            ConnectionString = connectionString;
        }
    }
}
