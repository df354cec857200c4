/*
 * Upgrades identity data in the UserDirectory, Role and User tables through three steps that
 * MigrateEverything runs in order. The first step adds a ConnectionType column and classifies each
 * directory from its stored JSON schema. The second rewrites the Password column as binary. The
 * third binds to each configured directory and records a UniqueDirectoryId for its roles and
 * users. The first two steps check the table layout and return early when their change is already
 * present, and the third reads the ConnectionType column that only the first step creates.
 */
using Newtonsoft.Json;
using MelveTec;
using Pleasant.DependencyInjection;
using BeltaTor.DirectoryServices;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.Localization;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BeltaTor.Migration
{
    public class IdentityFromV4Migrator
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once by the constructor and never null after construction; every step reads and
        /// writes through it.
        /// </summary>
        protected Database Database { get; private set; }

        public IdentityFromV4Migrator(Database db)
        {
            if (db == null)
                throw new ArgumentNullException("db");

            Database = db;
        }

        public void MigrateEverything()
        {
            // Order matters: MigrateToUniqueDirectoryIdFromDistingushedName reads
            // r["ConnectionType"], so it must run after this step has added that column.
            MigrateUserDirectoryConnectionType();
            MigrateUserDirectoryObfuscatePassword();
            MigrateToUniqueDirectoryIdFromDistingushedName();
        }

        /// <summary>
        /// Overwrites the stored user name, group name, password and object-class attributes with
        /// fixed values. It is called only for directories classified as ActiveDirectory.
        /// </summary>
        private static void CoerceADSchemaFieldMappings(LdapSchema schema)
        {
            schema.FieldMappings.UserName = "sAMAccountName";
            schema.FieldMappings.GroupName = "name";
            schema.PasswordField = "unicodePwd";
            schema.GroupObjectClass = "group";
            schema.UserObjectClass = "person";
        }

        public void MigrateUserDirectoryConnectionType()
        {
            var tableName = new MetaTableName(null, "UserDirectory");

            // If column exists do nothing
            if (Database.ColumnExists(tableName, "ConnectionType"))
            {
                Log.Warn(string.Format("{0} column already exists, skipping {0} migration", "ConnectionType"));
                return;
            }

            // Create the new Column
            Database.CreateColumn(tableName, new MetaColumn("ConnectionType", MetaColumnType.String255, nullable: true));

            DataTable dataUserDirectory;

            // Loads every directory's Id and Schema into a DataTable first; the loop below then
            // issues one UPDATE per row.
            using (var cmdUserDirectory = Database.CreateCommand())
            {
                cmdUserDirectory.CommandText = string.Format("SELECT {0}, {1} FROM {2}", Database.QuoteColumn("Id"), Database.QuoteColumn("Schema"), Database.QuoteTable(tableName));

                dataUserDirectory = cmdUserDirectory.ExecuteDataTable();
            }

            // A user-name attribute equal to sAMAccountName in any letter case gives
            // ActiveDirectory with objectGUID. The exact set uid, userPassword, groupOfNames and
            // cn gives OpenLdap. Any other schema gives DefaultLdap; both LDAP kinds use
            // entryUUID.
            foreach (DataRow s in dataUserDirectory.Select())
            {
                // Convert and Update the Schema
                var schema = JsonConvert.DeserializeObject<LdapSchema>(s["Schema"].ToString());
                schema.FieldMappings.UniqueDirectoryId = "entryUUID";

                object id = s["Id"];
                string connectionType = "DefaultLdap";
                // Example: a stored UserName of "SAMACCOUNTNAME" lowercases to match, so the row
                // becomes ActiveDirectory and CoerceADSchemaFieldMappings rewrites UserName to
                // "sAMAccountName" along with the group, password and object-class fields.
                if (schema.FieldMappings.UserName.ToLower() == "sAMAccountName".ToLower())
                {
                    connectionType = "ActiveDirectory";
                    schema.FieldMappings.UniqueDirectoryId = "objectGUID";
                    CoerceADSchemaFieldMappings(schema);
                }
                else if (schema.FieldMappings.UserName == "uid" && schema.PasswordField == "userPassword" && schema.GroupObjectClass == "groupOfNames" && schema.FieldMappings.GroupName == "cn")
                {
                    // This test is case-sensitive and all four values must match; a schema with
                    // GroupObjectClass "groupOfUniqueNames", for example, falls through to
                    // DefaultLdap.
                    connectionType = "OpenLdap";
                    schema.FieldMappings.UniqueDirectoryId = "entryUUID";
                }
                else
                {
                    connectionType = "DefaultLdap";
                    schema.FieldMappings.UniqueDirectoryId = "entryUUID";
                }

                // The whole modified schema is written back as JSON and replaces the stored one.
                string schemaSerialization = JsonConvert.SerializeObject(schema);

                using (var cmdUserDirectoryUpdate = Database.CreateCommand())
                {
                    // Values are bound as parameters. Only table and column names are placed into
                    // the SQL text, through the database's quoting helpers.
                    cmdUserDirectoryUpdate.CommandText = string.Format("UPDATE {0} SET {1} = {2}, {3} = {4} WHERE {5} = {6}", Database.QuoteTable(tableName), Database.QuoteColumn("ConnectionType"), cmdUserDirectoryUpdate.Parameter(connectionType), Database.QuoteColumn("Schema"), cmdUserDirectoryUpdate.Parameter(schemaSerialization), Database.QuoteColumn("Id"), cmdUserDirectoryUpdate.Parameter(id));
                    cmdUserDirectoryUpdate.ExecuteNonQuery();
                }
            }

            // This runs after every row has been given a ConnectionType, so the NOT NULL
            // constraint can be applied; with no rows it applies at once.
            Database.AlterNotNullConstraint(tableName, "ConnectionType", nullable: false);
        }

        /// <summary>
        /// Turns the text Password column into a Binary column holding a byte form of each
        /// password. It returns early when there is no Password column or the column is already
        /// Binary, so a rerun does not convert bytes a second time.
        /// </summary>
        public void MigrateUserDirectoryObfuscatePassword()
        {
            var tableName = new MetaTableName(null, "UserDirectory");

            // Built from the live schema; it supplies the current column type for the Binary check
            // below.
            var metaTable = new MetaTable(Database, tableName);

            // If column doesn't exist do nothing
            if (!Database.ColumnExists(tableName, "Password"))
            {
                Log.Warn(string.Format("{0} column doesn't exists, skipping {0} migration", "Password"));
                return;
            }

            //If column has already been obfuscated do nothing
            if (metaTable.Columns["Password"].Type == MetaColumnType.Binary)
            {
                Log.Warn(string.Format("{0} column already obfuscated, skipping {0} migration", "Password"));
                return;
            }

            // Passwords must be read before DropColumn runs, because dropping the column discards
            // the stored values.
            DataTable dataUserDirectory;

            using (var cmdUserDirectory = Database.CreateCommand())
            {
                cmdUserDirectory.CommandText = string.Format("SELECT {0}, {1} FROM {2}", Database.QuoteColumn("Id"), Database.QuoteColumn("Password"), Database.QuoteTable(tableName));

                dataUserDirectory = cmdUserDirectory.ExecuteDataTable();
            }

            //Drop the the out of date unobfuscated password column create a new column that is of binary format
            Database.DropColumn(tableName, "Password");

            // The column is recreated nullable, and the loop then fills the rows one by one.
            Database.CreateColumn(tableName, new MetaColumn("Password", MetaColumnType.Binary, nullable: true));

            foreach (DataRow u in dataUserDirectory.Select())
            {
                object id = u["Id"];
                // A null database value becomes an empty string through DBNull.ToString, so such
                // rows store the byte form of an empty string.
                var passwordString = u["Password"].ToString();

                using (var cmdUserDirectoryUpdate = Database.CreateCommand())
                {
                    // The helper turns the text into bytes that fit the new Binary column.
                    var obfuscatedPassword = Obfuscation.ObfuscateToBytes(passwordString);

                    cmdUserDirectoryUpdate.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(tableName), Database.QuoteColumn("Password"), cmdUserDirectoryUpdate.Parameter(obfuscatedPassword), Database.QuoteColumn("Id"), cmdUserDirectoryUpdate.Parameter(id));

                    cmdUserDirectoryUpdate.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Adds UniqueDirectoryId to Role and User when it is absent. Then, for each directory row
        /// that has a Host, it rebuilds a UserDirectory from the row, tries to bind, and fills
        /// UniqueDirectoryId for that directory's roles and users.
        /// </summary>
        public void MigrateToUniqueDirectoryIdFromDistingushedName()
        {
            var userDirectoryTable = new MetaTableName(null, "UserDirectory");
            var roleTable = new MetaTableName(null, "Role");
            var userTable = new MetaTableName(null, "User");

            if (!Database.ColumnExists(roleTable, "UniqueDirectoryId"))
            {
                Database.CreateColumn(roleTable, new MetaColumn("UniqueDirectoryId", MetaColumnType.String255, nullable: true));
            }

            if (!Database.ColumnExists(userTable, "UniqueDirectoryId"))
            {
                Database.CreateColumn(userTable, new MetaColumn("UniqueDirectoryId", MetaColumnType.String255, nullable: true));
            }

            // Passed to the factory when a connection is created. Only MaxUserLimit,
            // EmailSupportStatus, DirectorySupportStatus and AllowDirectoryUserPasswordChanges
            // return values; its other members throw NotSupportedException.
            var configuration = new IdentityUserDirectoryMigrationConfiguration();
            // The factory comes from the service container; if none is registered, the step throws
            // before any directory row is read.
            var sourceDirectoryConnectionFactory = Service.Get<IDirectoryConnectionFactory>();
            if (sourceDirectoryConnectionFactory == null)
            {
                throw new InvalidOperationException("directoryConnectionFactory must not be null");
            }

            DataTable dataUserDirectory;
            using (var directoryRebindCommand = Database.CreateCommand())
            {
                // SELECT * is used because Username, Password and AuthType may or may not exist;
                // the Columns.Contains checks below handle each case.
                directoryRebindCommand.CommandText = string.Format("SELECT * FROM {0}", Database.QuoteTable(userDirectoryTable));
                dataUserDirectory = directoryRebindCommand.ExecuteDataTable();
            }

            // One UserDirectory object is shared by every row; the assignments below set its
            // fields again for each row.
            var userDirectory = new UserDirectory();

            foreach (DataRow r in dataUserDirectory.Select())
            {
                // Rows with a null Host are skipped, so this step writes no UniqueDirectoryId for
                // their roles and users.
                if (r["Host"] == DBNull.Value)
                    continue;

                userDirectory.Username = r.Table.Columns.Contains("Username") ? r["Username"].ToString() : string.Empty;
                var storedPassword = r.Table.Columns.Contains("Password") ? r["Password"] : string.Empty;
                var password = storedPassword as string;
                if (password != null)
                {
                    userDirectory.PlainTextPassword = password;
                }
                else
                {
                    userDirectory.Password = storedPassword as byte[];
                }

                // Basic is assumed when there is no AuthType column; otherwise the stored text
                // must name a DirectoryAuthType member or Enum.Parse throws.
                userDirectory.AuthType = r.Table.Columns.Contains("AuthType") ? (DirectoryAuthType)Enum.Parse(typeof(DirectoryAuthType), r["AuthType"].ToString()) : DirectoryAuthType.Basic;
                userDirectory.Id = Guid.Parse(r["Id"].ToString());
                userDirectory.Name = r["Name"].ToString();
                userDirectory.Host = r["Host"].ToString();
                // These direct casts need Port and UseSSL to load as non-null int and bool; any
                // other value throws InvalidCastException.
                userDirectory.Port = (int)r["Port"];
                userDirectory.UseSSL = (bool)r["UseSSL"];
                userDirectory.Schema = r["Schema"].ToString();
                userDirectory.AllowDefaultCredentials = true;

                userDirectory.ConnectionType = r["ConnectionType"].ToString();

                // The connection is null when binding fails, and using accepts null.
                // AlterEntityUniqueDirectoryId then falls back to distinguished names.
                using (var directoryConnection = CreateDirectoryConnection(userDirectory, sourceDirectoryConnectionFactory, configuration))
                {
                    // The factory's serializer for this directory decodes the schema; its group
                    // and user name mappings become the search attributes for rows that have no
                    // distinguished name.
                    var sourceSchema = sourceDirectoryConnectionFactory.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);
                    // Roles are matched against directory groups and users against directory
                    // users. One lambda builds a default query per entity, and the other picks
                    // which search method runs.
                    AlterEntityUniqueDirectoryId(userDirectory, new MetaTableName(null, "Role"), "Name", sourceSchema.FieldMappings.GroupName, directoryConnection, () => sourceDirectoryConnectionFactory.CreateDefaultGroupQuery(userDirectory), c => c.SearchGroups);
                    AlterEntityUniqueDirectoryId(userDirectory, new MetaTableName(null, "User"), "UserName", sourceSchema.FieldMappings.UserName, directoryConnection, () => sourceDirectoryConnectionFactory.CreateDefaultUserQuery(userDirectory), c => c.SearchUsers);
                }
            }
        }

        /// <summary>
        /// Returns a bound connection, or null after logging when creation throws or Bind returns
        /// false. Every exception is caught here, so one unreachable directory does not stop the
        /// loop over the others.
        /// </summary>
        private IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IDirectoryConnectionFactory directoryConnectionFactory, IdentityUserDirectoryMigrationConfiguration config)
        {
            var failureMessage = string.Format("Failed default binding for {0}, directory user and groups will need to be finalized before directory operations can operate correctly.", userDirectory.Name);
            try
            {
                var connection = directoryConnectionFactory.CreateDirectoryConnection(userDirectory, config);

                if (connection.Bind(null))
                {
                    return connection;
                }
                Log.Error(failureMessage);
            }
            catch (Exception e)
            {
                Log.Error(failureMessage, e);
            }

            return null;
        }

        /// <summary>
        /// For each row of entityTable linked to this directory through DirectoryId, looks up the
        /// matching directory object and writes its UniqueDirectoryId. It does nothing when the
        /// table has no DistinguishedName column.
        /// </summary>
        private void AlterEntityUniqueDirectoryId(IUserDirectory userDirectory, MetaTableName entityTable, string nameColumnName, string nameFilterMapping, IDirectoryConnection connection, Func<DirectoryQuery> queryBuilder, Func<IDirectoryConnection, Func<DirectoryQuery, IEnumerable<DirectoryObject>>> querySelector)
        {
            if (!Database.ColumnExists(entityTable, "DistinguishedName"))
                return;

            DataTable dataEntities;
            using (var cmdEntities = Database.CreateCommand())
            {
                // Only rows whose DirectoryId equals this directory's Id are read, so each entity
                // is resolved against its own directory.
                cmdEntities.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", Database.QuoteColumns(new string[] { "Id", "DistinguishedName", nameColumnName }), Database.QuoteTable(entityTable), Database.QuoteColumn("DirectoryId"), cmdEntities.Parameter(userDirectory.Id));
                dataEntities = cmdEntities.ExecuteDataTable();
            }

            foreach (DataRow de in dataEntities.Select())
            {
                var uniqueDirectoryId = string.Empty;
                var keyValue = de["DistinguishedName"].ToString();
                // This direct cast needs the Id column to load as Guid.
                var entityId = (Guid)de["Id"];
                var nameValue = de[nameColumnName].ToString();
                if (connection != null)
                {
                    try
                    {
                        // The query is built and its filters cleared for each entity, so one row's
                        // criteria never carry into the next.
                        var query = queryBuilder();
                        query.ClearFilters();
                        // Example: a user row with UserName "svc01", an empty DistinguishedName
                        // and an ActiveDirectory schema is searched with the filter sAMAccountName
                        // = svc01. A row with a DistinguishedName uses that name as an absolute
                        // search base instead.
                        if (string.IsNullOrWhiteSpace(keyValue))
                        {
                            query.AddFilter(nameFilterMapping, nameValue);
                        }
                        else
                        {
                            query.Base = keyValue;
                            query.AbsoluteBase = true;
                        }
                        var objects = querySelector(connection)(query).ToList();
                        // Zero matches and several matches are both treated as no match.
                        if (objects.Count == 1)
                        {
                            uniqueDirectoryId = objects.Single().UniqueDirectoryId;
                        }
                    }
                    catch (IdentityOperationException e)
                    {
                        // Only IdentityOperationException is caught; any other exception from the
                        // search leaves the method.
                        Log.Error(string.Format(BeltaTor_Resources.FailedToFindDirectoryEntryFor, entityTable.Name, entityId), e);
                    }
                }

                // The fallback stores the distinguished name itself; when that is empty too, an
                // empty string is written.
                if (string.IsNullOrWhiteSpace(uniqueDirectoryId))
                {
                    uniqueDirectoryId = keyValue;
                    Log.Error(string.Format(BeltaTor_Resources.MigrationFailCouldNotFindDirectoryEntry, userDirectory.Name, entityTable.Name, nameColumnName, nameValue, entityId));
                }

                using (var cmdUpdate = Database.CreateCommand())
                {
                    // Every selected row is updated, whether or not a directory object was found.
                    cmdUpdate.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(entityTable), Database.QuoteColumn("UniqueDirectoryId"), cmdUpdate.Parameter(uniqueDirectoryId), Database.QuoteColumn("Id"), cmdUpdate.Parameter(entityId));
                    cmdUpdate.ExecuteNonQuery();
                }
            }
        }
    }
}
