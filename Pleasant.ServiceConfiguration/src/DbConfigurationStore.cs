using System;
using System.Linq;
using System.Security.Cryptography;
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// This class is used to store information used to configure the database connections of the service.
    /// </summary>
    public class DbConfigurationStore
    {
        /// <summary>
        /// Contains the value name for connection string stored in a <see cref="IGlobalKeyValueStore"/>
        /// </summary>
        public const string ConnectionStringValueName = "DatabaseConnectionString";

        /// <summary>
        /// Contains the value name for database provider stored in a <see cref="IGlobalKeyValueStore"/>
        /// </summary>
        public const string DatabaseProviderValueName = "DatabaseProvider";

        /// <summary>
        /// The global key/value store that this will ultimately store to.
        /// </summary>
        private readonly IGlobalKeyValueStore _store;

        /// <summary>
        /// The protected key/value data store that encrypts the connection string for on storage and decrypts for on retrieval.
        /// </summary>
        private readonly ProtectedDataGlobalKeyValueStore _protectedStore;

        /// <summary>
        /// Constructs a new instance of a database configuration store.
        /// </summary>
        /// <param name="store">The global key/value store that will be used as the backend for all data retrieval and storage.</param>
        /// <param name="protectionScope">The protection scope to apply to the encrypted property.</param>
        /// <param name="obfuscationKey">The global obfuscation key.</param>
        public DbConfigurationStore(IGlobalKeyValueStore store, DataProtectionScope protectionScope, byte[] obfuscationKey)
        {
            _store = store;
            _protectedStore = new ProtectedDataGlobalKeyValueStore(_store,  protectionScope, obfuscationKey);
        }

        /// <summary>
        /// Fetches all database connection information for the service.  Retrieving the connection string will cause the user to be prompted with OK/Cancel dialogs to confirm that the encryption key should be decrypted.
        /// </summary>
        /// <returns>The structure containing the database type and connection string, or null if the data in the configuration is invalid or missing.</returns>
        /// <example>
        /// This sample shows how to fetch the database connection information
        /// <code>
        /// <![CDATA[
        /// static void Main()
        /// {
        ///     IGlobalKeyValueStore store = new RegistryKeyValueStore(@"Software\TestStore", true);
        ///     DbConfigurationStore confStore = new DbConfigurationStore(store, DataProtectionScope.LocalMachine, new byte[] { 0x1, 0x2 });
        /// 
        ///     DbConnectionInfo info = confStore.FetchConnectionInfo();
        ///     if (info != null)
        ///     {
        ///         // Validly configured.
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public DbConnectionInfo FetchConnectionInfo()
        {
            // The provider is stored in plain form; only the connection string goes through the
            // protected store.
            string dbType = _store[DatabaseProviderValueName];       // This doesn't require protection as it's not a security risk to have this in the registry/otherwise.
            string connString = _protectedStore[ConnectionStringValueName];
            // An empty connection string is treated as missing, so a stored SQLite configuration
            // with an empty string reads back as null.
            if (string.IsNullOrEmpty(connString) || string.IsNullOrEmpty(dbType))
                return null;

            return new DbConnectionInfo(dbType, connString);
        }

        /// <summary>
        /// Stores all database connection information for the service, encrypting the connection string.
        /// </summary>
        /// <param name="connectionInfo">The connection information to store.  The date base type must be set to one of the supported database types, as defined by <see cref="DatabaseConfiguration.SupportedDatabaseTypes"/></param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connectionInfo"/> parameter is null, or a property in the connection information parameter is null.</exception>
        /// <exception cref="System.ArgumentException">The database type in the connection info structure is not a supported type.</exception>
        public void StoreConnectionInfo(DbConnectionInfo connectionInfo)
        {
            // An empty connection string passes this check; only null is rejected.
            if (connectionInfo == null || connectionInfo.ConnectionString == null || connectionInfo.DatabaseType == null)
            {
                throw new ArgumentNullException("connectionInfo", "The connection information data structure cannot be null, nor can any of its properties.");
            }

            // The lookup is case-sensitive, so "sqlite" is rejected while "SQLite" is accepted.
            if (!DatabaseConfiguration.SupportedDatabaseTypes.Contains(connectionInfo.DatabaseType))
            {
                throw new ArgumentException("Invalid database provider: \"" + connectionInfo.DatabaseType + "\"");
            }

            // Provider is written before the connection string; if encryption fails, the new
            // provider remains stored with the old string.
            _store[DatabaseProviderValueName] = connectionInfo.DatabaseType; // This doesn't require protection as it's not a security risk to have this in the registry/otherwise.
            _protectedStore[ConnectionStringValueName] = connectionInfo.ConnectionString;
        }
    }
}
