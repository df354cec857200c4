/*
 * Defines the database schema and a series of one-off upgrade steps for a credential store, on top
 * of the base structure class. GetMetaDatabase adds an index to the base schema. Each method
 * tagged with an Update attribute receives the open Database and rewrites data with parameterised
 * SQL built from quoted table and column names. The steps create a permission-set and access-row
 * model from older link tables, hard-delete rows flagged as deleted, re-encode stored passwords,
 * lock down a registry key and empty some SQLite audit tables. Reads are loaded fully into a
 * DataTable before any writes are issued on separate commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using NLog;
using Pleasant;
using MelveTec;
using Pleasant.Security;

namespace BelriZo.Business.Data
{
    public partial class BelriZoDatabaseStructure : ModelDatabaseStructure
    {
        private bool _skipBase64;
        private bool _anyAdminPermsAdded;
        private bool _migratedUsersToIdentityThisTime;

        private bool _lastPngWasUnicode;

        public override long Version { get {return 155;}}
        
        public override long MinCompatibleVersion { get { return 147; } }

        public override MetaDatabase GetMetaDatabase()
        {
            MetaDatabase db = base.GetMetaDatabase();
            // Takes the base schema and adds an index on AuditEvent.RecordCreatedAt, so audit
            // queries can filter or sort by creation time without a full scan.
            db.Tables[new MetaTableName(null, "AuditEvent")].Indexes.Add(new MetaIndex(new []
                {
                    "RecordCreatedAt"
                }));
            return db;
        }
       
        /// <summary>
        /// Builds the permission model in two tables, PermissionSet and AccessRow. It seeds one
        /// "Full" permission set and then copies every existing credential/group-to-user/role link
        /// into AccessRow, pointing each copy at that full set. This keeps existing access
        /// unchanged: every link that granted access before now grants every permission.
        /// </summary>
        [Update(UpdateGroup.DbStructure, 0)]
        public void AddAccessRows(Database db)
        {
            var permSetTable = new MetaTable(new MetaTableName(null, "PermissionSet"));
            permSetTable.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false));
            permSetTable.Columns.Add(new MetaColumn("Name", MetaColumnType.String255, true));
            // The same list drives both the Boolean columns created below and the all-true insert,
            // so adding a name here adds the column and grants it in the Full set. The list
            // currently holds 13 permissions.
            var extraColNames = new List<string>
                {
                    "AddEntries",
                    "AddSubfolders",
                    "DeleteEntries",
                    "DeleteSubfolders",
                    "ModifyEntries",
                    "ModifySubfolders",
                    "MoveEntries",
                    "MoveSubfolders",
                    "ViewSubfolders",
                    "ViewEntryNames",
                    "ViewEntryContents",
                    "ViewEntryPassword",
                    "ViewEntryHistory"
                };
            foreach (string extraColName in extraColNames)
            {
                // Each permission column is non-nullable and defaults to false, so any set
                // inserted later without a value for a permission denies it.
                permSetTable.Columns.Add(new MetaColumn(extraColName, MetaColumnType.Boolean, false, MetaDefaultValue.False));
            }
            db.CreateTable(permSetTable);

            // Fixed identifier shared with DatabaseInitializer, so the seeded row and the migrated
            // access rows refer to the same full permission set that a freshly initialised
            // database uses.
            Guid fullPermSetGuid = DatabaseInitializer.DefaultPermSetFull;

            //add full admin permset
            using (var command = db.CreateCommand())
            {
                string columnNamesString = db.QuoteColumn("Id") + ", " + db.QuoteColumn("Name");
                string valuesString = command.Parameter(fullPermSetGuid) + ", " + command.Parameter("Full");
              
                // Column list and value list grow in step, which keeps the nth column paired with
                // the nth parameter. The result is "Id, Name, AddEntries, …" against "@Guid,
                // 'Full', true, …".
                foreach (string extraColName in extraColNames)
                {
                    columnNamesString += ", " + db.QuoteColumn(extraColName);
                    valuesString += ", " + command.Parameter(true);
                }
                
                command.CommandText = "INSERT INTO " + db.QuoteTable(permSetTable.Name) + " (" + columnNamesString +") VALUES (" + valuesString + ")";
                command.ExecuteNonQuery();
            }

            // An AccessRow ties exactly one subject (UserId or RoleId) to one target (CredentialId
            // or CredentialGroupId) through a required PermissionSetId. The subject and target
            // columns are nullable because each row fills only one of each pair.
            var accessRowTable = new MetaTable(new MetaTableName(null, "AccessRow"));
            accessRowTable.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false));
            accessRowTable.Columns.Add(new MetaColumn("UserId", MetaColumnType.Guid, true));
            accessRowTable.Columns.Add(new MetaColumn("RoleId", MetaColumnType.Guid, true));
            accessRowTable.Columns.Add(new MetaColumn("CredentialId", MetaColumnType.Guid, true));
            accessRowTable.Columns.Add(new MetaColumn("CredentialGroupId", MetaColumnType.Guid, true));
            accessRowTable.Columns.Add(new MetaColumn("PermissionSetId", MetaColumnType.Guid, false));
            db.CreateTable(accessRowTable);

            // Copies one legacy link table into AccessRow. tableName is the source table, and id1
            // and id2 name the two Guid columns to copy. A missing source table is skipped, so
            // this step works on databases that never had some of the link tables.
            Action<string, string, string> convertTable = (tableName, id1, id2) =>
                {
                    if (!db.TableExists(new MetaTableName(null, tableName)))
                        return;
                    IEnumerable<DataRow> rows;
                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = "SELECT * FROM " + db.QuoteTable(new MetaTableName(null, tableName));
                        // The whole source table is loaded into a DataTable before the inserts
                        // start, so no reader is open on the connection while the new rows are
                        // written.
                        DataTable dt = command.ExecuteDataTable();
                        rows = dt.Select();
                    }
                    foreach (DataRow row in rows)
                    {
                        using (var command = db.CreateCommand())
                        {
                            // Odd placeholders are quoted column names and even ones their
                            // parameters. For CredentialUser a row (CredentialId=A, UserId=B)
                            // becomes AccessRow(CredentialId=A, UserId=B, PermissionSetId=Full,
                            // Id=new Guid), with RoleId and CredentialGroupId left NULL.
                            command.CommandText = string.Format("INSERT INTO {0} ({1}, {3}, {5}, {7}) VALUES ({2}, {4}, {6}, {8})"
                                , db.QuoteTable(accessRowTable.Name)
                                , db.QuoteColumn(id1), command.Parameter(row.Field<Guid>(id1))
                                , db.QuoteColumn(id2), command.Parameter(row.Field<Guid>(id2))
                                , db.QuoteColumn("PermissionSetId"), command.Parameter(fullPermSetGuid)
                                , db.QuoteColumn("Id"), command.Parameter(Guid.NewGuid()));

                            command.ExecuteNonQuery();
                        }
                    }
                };

            // The four calls cover every subject/target combination: user or role against
            // credential or group. The legacy tables are left in place here.
            convertTable("CredentialUser", "CredentialId", "UserId");
            convertTable("CredentialGroupUser", "CredentialGroupId", "UserId");
            convertTable("RoleCredential", "CredentialId", "RoleId");
            convertTable("RoleCredentialGroup", "CredentialGroupId", "RoleId");
        }

        /// <summary>
        /// Permanently removes credentials and credential groups whose Deleted flag is true,
        /// together with the custom fields, access rows and audit references that point at them.
        /// Groups are handled first and recursively, so a deleted group takes its subgroups and
        /// contained credentials with it. After that, any remaining individually deleted
        /// credentials are removed.
        /// </summary>
        [Update(UpdateGroup.DbStructure, 1)]
        public void RemoveDeletedCredentials(Database db)
        {
            var credentialT = new MetaTableName(null, "Credential");
            var credentialGroupT = new MetaTableName(null, "CredentialGroup");
            var customFieldT = new MetaTableName(null, "CustomField");
            var customUserFieldT = new MetaTableName(null, "CustomUserField");
            var customApplicationFieldT = new MetaTableName(null, "CustomApplicationField");
            var accessRowT = new MetaTableName(null, "AccessRow");
            var auditEventT = new MetaTableName(null, "AuditEvent");

            // Removes everything that refers to one credential or group id. column_name is the
            // foreign-key column ("CredentialId" or "CredentialGroupId") and column_value is the
            // id. CustomField rows are deleted before the CustomApplicationField and
            // CustomUserField rows, because those two tables are the only way to find which
            // CustomField Ids belong to the id.
            Action<MetaTableName, string, Guid> cleanBeforeRemoval = (table, column_name, column_value) =>
                {
                    DataTable resulttable = null;
                    using (var command = db.CreateCommand())
                    {
                        // On SQLite a single DELETE with a subquery over the union of both link
                        // tables removes the matching CustomField rows in one statement.
                        if (db.DatabaseType == "SQLite")
                        {
                            command.CommandText = string.Format("delete from {0} where {1} in (select {2} from (select * from {3} union select * from {4}) where {5}={6})", db.QuoteTable(customFieldT), db.QuoteColumn("Id"), db.QuoteColumn("Id"), db.QuoteTable(customApplicationFieldT), db.QuoteTable(customUserFieldT), db.QuoteColumn(column_name), command.Parameter(column_value));
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            // On other databases the matching field Ids are first collected from
                            // both link tables, and then deleted one at a time in the loop below.
                            command.CommandText = string.Format("select {0} from {1} where {3}={4} union select {0} from {2} where {3}={4}", db.QuoteColumn("Id"), db.QuoteTable(customApplicationFieldT), db.QuoteTable(customUserFieldT), db.QuoteColumn(column_name), command.Parameter(column_value)); 
                            resulttable = command.ExecuteDataTable();
                        }
                    }

                    if (db.DatabaseType != "SQLite")
                    {
                        foreach (DataRow row in resulttable.Select())
                        {
                            using (var command = db.CreateCommand())
                            {
                                command.CommandText = string.Format("DELETE FROM {0} WHERE {1} = {2}", db.QuoteTable(customFieldT), db.QuoteColumn("Id"), command.Parameter(row.Field<Guid>("Id")));
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    
                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("delete from {0} where {1}={2}", db.QuoteTable(customApplicationFieldT), db.QuoteColumn(column_name), command.Parameter(column_value));
                        command.ExecuteNonQuery();
                    }

                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("delete from {0} where {1}={2}", db.QuoteTable(customUserFieldT), db.QuoteColumn(column_name), command.Parameter(column_value));
                        command.ExecuteNonQuery();
                    }
                    
                    // AccessRow and AuditEvent may not exist, depending on which steps have
                    // already run, so each is checked before it is touched.
                    if (db.TableExists(accessRowT))
                    {
                        using (var command = db.CreateCommand())
                        {
                            command.CommandText = string.Format("delete from {0} where {1}={2}", db.QuoteTable(accessRowT), db.QuoteColumn(column_name), command.Parameter(column_value));
                            command.ExecuteNonQuery();
                        }
                    }

                    if (db.TableExists(auditEventT))
                    {
                        using (var command = db.CreateCommand())
                        {
                            if (db.DatabaseType == "SQLite")
                            {
                                // Audit entries are kept; only their TargetId is cleared to NULL,
                                // so the history survives the removal of the row it pointed at.
                                command.CommandText = string.Format("update {0} set {1}={2} where {1}={3}", db.QuoteTable(auditEventT), db.QuoteColumn("TargetId"), command.Parameter(DBNull.Value), command.Parameter(column_value)); 
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                command.CommandText = string.Format("update {0} set {1}={3} where {1}={2}", db.QuoteTable(auditEventT), db.QuoteColumn("TargetId"), command.Parameter(column_value), command.Parameter(DBNull.Value));
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                };

            Action<Guid> cleanBeforeCredentialRemoval = id =>
                {
                    cleanBeforeRemoval(credentialT, "CredentialId", id);
                };

            Action<Guid> cleanBeforeCredentialGroupRemoval = id =>
                {
                    cleanBeforeRemoval(credentialGroupT, "CredentialGroupId", id);
                };

            // The delegate is declared as null first so the lambda can call itself recursively
            // through the variable when it walks child groups.
            Action<Guid> removeCredentialGroup = null;
            removeCredentialGroup = (Id) =>
                {
                    // The id may already be gone. The list of deleted groups is read once up
                    // front, and a deleted child of a deleted parent is removed during the
                    // parent's recursion before the outer loop reaches it. In that case the group
                    // is skipped.
                    bool shouldDelete = false;

                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("select * from {0} where {1}={2}"
                            , db.QuoteTable(credentialGroupT)
                            , db.QuoteColumn("Id"), command.Parameter(Id));

                        if (command.ExecuteDataTable().Select().Any())
                            shouldDelete = true;
                    }

                    if (!shouldDelete)
                        return;
                    
                    // Children go first: every subgroup whose ParentId is this group is removed
                    // recursively, whether or not that subgroup is flagged Deleted. For a chain
                    // A→B→C, removing A deletes C, then B, then A.
                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("select {0} from {1} where {2}={3}"
                            , db.QuoteColumn("Id")
                            , db.QuoteTable(credentialGroupT)
                            , db.QuoteColumn("ParentId"), command.Parameter(Id));

                        foreach (DataRow row in command.ExecuteDataTable().Select())
                        {
                            removeCredentialGroup(row.Field<Guid>("Id"));
                        }
                    }

                    // Credentials inside the group are removed, together with their dependents,
                    // before the group itself. This leaves no credential pointing at a group that
                    // no longer exists.
                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("select {0} from {1} where {2}={3}"
                            , db.QuoteColumn("Id")
                            , db.QuoteTable(credentialT)
                            , db.QuoteColumn("CredentialGroupId"), command.Parameter(Id));

                        foreach (DataRow row in command.ExecuteDataTable().Select())
                        {
                            cleanBeforeCredentialRemoval(row.Field<Guid>("Id"));

                            using (var command2 = db.CreateCommand())
                            {
                                command2.CommandText = string.Format("delete from {0} where {1}={2}"
                                    , db.QuoteTable(credentialT)
                                    , db.QuoteColumn("Id"), command2.Parameter(row.Field<Guid>("Id")));

                                command2.ExecuteNonQuery();
                            }
                        }
                    }
                    
                    // The group's own custom fields, access rows and audit references are cleared
                    // last, just before its row is deleted.
                    cleanBeforeCredentialGroupRemoval(Id);

                    using (var command = db.CreateCommand())
                    {
                        command.CommandText = string.Format("delete from {0} where {1}={2}"
                            , db.QuoteTable(credentialGroupT)
                            , db.QuoteColumn("Id"), command.Parameter(Id));

                        command.ExecuteNonQuery();
                    }
                };


            using (var command = db.CreateCommand())
            {
                command.CommandText = string.Format("select {0} from {1} where {2}={3}"
                    , db.QuoteColumn("Id")
                    , db.QuoteTable(credentialGroupT)
                    , db.QuoteColumn("Deleted"), command.Parameter(true));

                foreach (DataRow row in command.ExecuteDataTable().Select())
                {
                    removeCredentialGroup(row.Field<Guid>("Id"));
                }
            }

            // Runs after the group pass, so credentials that were inside deleted groups are
            // already gone. This query only finds deleted credentials whose groups were kept.
            using (var command = db.CreateCommand())
            {
                command.CommandText = string.Format("select {0} from {1} where {2}={3}"
                    , db.QuoteColumn("Id")
                    , db.QuoteTable(credentialT)
                    , db.QuoteColumn("Deleted"), command.Parameter(true));

                foreach (DataRow row in command.ExecuteDataTable().Select())
                {
                    cleanBeforeCredentialRemoval(row.Field<Guid>("Id"));

                    using (var command2 = db.CreateCommand())
                    {
                        command2.CommandText = string.Format("delete from {0} where {1}={2}"
                            , db.QuoteTable(credentialT)
                            , db.QuoteColumn("Id"), command2.Parameter(row.Field<Guid>("Id")));

                        command2.ExecuteNonQuery();
                    }
                }
            }
        }

        [Update(UpdateGroup.DbStructure, 2)]
        public void EncryptDatabase(Database db)
        {
            MetaTableName credentialT = new MetaTableName(null, "Credential");
            MetaTableName masterKeyT = new MetaTableName(null, "MasterKey");

            string masterKey;
            using (var command = db.CreateCommand())
            {
                command.CommandText = string.Format("select {0} from {1}"
                    , db.QuoteColumn("MasterKey")
                    , db.QuoteTable(masterKeyT));

                // Only the first row of MasterKey is used. An empty table or an empty key stops
                // the step with an exception before any credential is changed.
                DataRow row = command.ExecuteDataTable().Select().FirstOrDefault();
                if (row == null)
                    throw new Exception("Failed to locate old master key.");

                masterKey = row.Field<string>("MasterKey");
                if (string.IsNullOrEmpty(masterKey))
                    throw new Exception("Failed to locate old master key in master key table.");
            }
            
            using (var command = db.CreateCommand())
            {
                command.CommandText = string.Format("select {0}, {1} from {2}"
                    , db.QuoteColumn("Id"), db.QuoteColumn("Password")
                    , db.QuoteTable(credentialT));

                // Every credential row is rewritten, one UPDATE per Id. The rows were loaded into
                // memory first, so the updates do not disturb the iteration.
                foreach (DataRow row in command.ExecuteDataTable().Select())
                {
                    string oldPassword = Encryption.DecryptToString(masterKey, row.Field<byte[]>("Password"));
                    byte[] newPassword = Obfuscation.ObfuscateToBytes(oldPassword);

                    using (var command2 = db.CreateCommand())
                    {
                        command2.CommandText = string.Format("update {0} set {1}={2} where {3}={4}"
                            , db.QuoteTable(credentialT)
                            , db.QuoteColumn("Password")
                            , command2.Parameter(newPassword)
                            , db.QuoteColumn("Id")
                            , command2.Parameter(row.Field<Guid>("Id")));

                        command2.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the access control list on the product's HKLM registry key so that only the
        /// local Administrators group and LocalSystem have full control. The db argument is not
        /// consulted.
        /// </summary>
        [Update(UpdateGroup.DbStructure, 3)]
        public void ProtectRegKeys(Database db)
        {
            // The multi-tenant demo is excluded and leaves the registry untouched.
            if (!PasswordServerActivation.IsMultiTenantDemo)
            {
                var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Pleasant Solutions\\PasswordManager", true);
                // If the key does not exist, or cannot be opened for writing, the step ends
                // without changes.
                if (key == null)
                    return;

                var security = new System.Security.AccessControl.RegistrySecurity();
                // The first argument blocks inheritance from the parent key, and the second
                // argument (false) discards the rules that were inherited. With both, the two
                // rules added below become the key's entire list.
                security.SetAccessRuleProtection(true, false);
                security.AddAccessRule(new System.Security.AccessControl.RegistryAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinAdministratorsSid, null), System.Security.AccessControl.RegistryRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
                security.AddAccessRule(new System.Security.AccessControl.RegistryAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null), System.Security.AccessControl.RegistryRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                key.SetAccessControl(security);

                key.Close();
            }
        }

        /// <summary>
        /// Runs in the Custom update group and affects SQLite databases only. It removes every row
        /// from the audit-shadow tables (name plus "_AUD") of the listed tables and from
        /// RevisionHistory. The tables are emptied, not dropped, and any that are absent are
        /// skipped.
        /// </summary>
        [Update(UpdateGroup.Custom, 0)]
        public void DeletePrematureAuditTables(Database db)
        {
            if (db.DatabaseType == "SQLite")
            {
                var tables = new []
                {
                    "AccessRow",
                    "ClientConfig",
                    "ConfigRule",
                    "Credential",
                    "CredentialGroup",
                    "CustomUserField",
                    "CustomApplicationField",
                    "CustomField",
                    "Install",
                    "PermissionSet"
                };

                // The "_AUD" suffix is appended to each base name, so "Credential" targets
                // Credential_AUD.
                foreach (string table in tables)
                {
                    MetaTableName t = new MetaTableName(null, table + "_AUD");
                    if (db.TableExists(t))
                    {
                        using (var command = db.CreateCommand())
                        {
                            command.CommandText = string.Format("delete from {0}", db.QuoteTable(t));
                            command.ExecuteNonQuery();
                        }
                    }
                }
                
                // RevisionHistory is emptied together with the _AUD tables, and only when it
                // exists.
                using (var command = db.CreateCommand())
                {
                    var t = new MetaTableName(null, "RevisionHistory");
                    if (db.TableExists(t))
                    {
                        command.CommandText = string.Format("delete from {0}", db.QuoteTable(t));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
