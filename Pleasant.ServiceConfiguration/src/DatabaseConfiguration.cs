using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Security.Cryptography;
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Provides functionality for configuring the database settings for the service.
    /// </summary>
    public class DatabaseConfiguration
    {
        /// <summary>
        /// this provides the string value name for the sqlite database type. see 
        /// <see cref="SupportedDatabaseTypes"/>
        /// </summary>
        public const string SqliteDatabaseType = "SQLite";

        /// <summary>
        /// The global key-value store that will serve as the backing store for all configurations.
        /// </summary>
        private readonly IGlobalKeyValueStore _store;

        /// <summary>
        /// A stored entropy value used for encryption.
        /// </summary>
        private readonly byte[] _encryptionEntropy;

        /// <summary>
        /// Constructs a new DatabaseConfiguration.
        /// </summary>
        /// <param name="store">The key-value store that will serve as a backing store for all configuration.</param>
        /// <param name="encryptionEntropy">A byte array of entropy to increase the cryptographic strength of the configuration store.</param>
        public DatabaseConfiguration(IGlobalKeyValueStore store, byte[] encryptionEntropy)
        {
            _store = store;
            _encryptionEntropy = encryptionEntropy;
        }

        /// <summary>
        /// Initializes the database configuration page with correct defaults.
        /// </summary>
        /// <param name="connectionStringTextBox">The textbox to present the connection string in.</param>
        /// <param name="databaseProviderComboBox">The combo box fields for the selection of the database type to use.</param>
        public void InitializeComponents(TextBox connectionStringTextBox, ComboBox databaseProviderComboBox)
        {
            // Reading decrypts the connection string, which may prompt the user before the window
            // appears.
            DbConnectionInfo dbInfo = GetConnectionInfo();
            connectionStringTextBox.Text = dbInfo == null ? string.Empty : dbInfo.ConnectionString;

            databaseProviderComboBox.ItemsSource = SupportedDatabaseTypes;
            string dbType = dbInfo == null ? string.Empty : dbInfo.DatabaseType;
            // A missing or unsupported stored type falls back to SQLite, so the combo box always
            // has a selection.
            databaseProviderComboBox.SelectedItem = databaseProviderComboBox.Items.Contains(dbType) ? dbType : SqliteDatabaseType;
        }

        /// <summary>
        /// Fetches the database connection information from the backing store.  This decrypts the connection information, which may trigger a prompt for a key, depending upon the encryption algorithm.
        /// </summary>
        /// <returns>A data structure containing the connection type and connection string to the database, or null if the data in the store is either invalid or missing.</returns>
        public DbConnectionInfo GetConnectionInfo()
        {
            // A new store is built per call with machine scope, so any account on this machine can
            // decrypt the value.
            DbConfigurationStore dbStore = new DbConfigurationStore(_store, DataProtectionScope.LocalMachine, _encryptionEntropy);
            DbConnectionInfo info = dbStore.FetchConnectionInfo();
            return info;
        }

        /// <summary>
        /// Stores the connection information to the backing store, encrypting as necessary.
        /// </summary>
        /// <param name="connectionInfo">The database connection information to store.  All properties in the connection information must not be null, but the connection string may be empty if you need a sqlite connection.</param>
        public void SetConnectionInfo(DbConnectionInfo connectionInfo)
        {
            // Throws ArgumentNullException or ArgumentException from the store for null properties
            // or an unsupported type.
            DbConfigurationStore dbStore = new DbConfigurationStore(_store, DataProtectionScope.LocalMachine, _encryptionEntropy);
            dbStore.StoreConnectionInfo(connectionInfo);
        }

        /// <summary>
        /// Contains a list of all supported database types that the system supports for connections.
        /// </summary>
        public static readonly List<string> SupportedDatabaseTypes = new List<string> { "MSSQL", "PostgreSQL", SqliteDatabaseType };
    }
}
