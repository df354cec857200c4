/*
 * Reshapes an older users, roles and directories schema in place into the table and column layout
 * the identity model reads, then hands the database to IdentityFromV4Migrator. MigrateEverything
 * runs the steps in a fixed order: config, directories, roles, users, an optional directory lookup
 * of distinguished names, and then the follow-on migrator. The steps share only the Database
 * property. Column renames are guarded by ColumnExists checks, and a step returns early with a
 * warning when its table is missing. Per-row data changes select rows into a DataTable first and
 * then issue one parameterized UPDATE per row, matched on the table's primary key.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using MelveTec;
using BeltaTor.DirectoryServices;
using BeltaTor.DirectoryServices.ActiveDirectory;
using BeltaTor.Model;
using Pleasant.Logging;

namespace BeltaTor.Migration
{
    /// <summary>
    /// Runs the schema and data migration steps against one Database; each public step can also be
    /// called on its own as long as the columns it needs already exist.
    /// </summary>
    public class UsersToIdentityMigrator
    {
        /// <summary>
        /// Shared class logger that records skipped steps and failed directory lookups; a failed
        /// lookup does not stop the migration.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once by the constructor and used by every step for schema changes and commands.
        /// </summary>
        protected Database Database { get; private set; }

        /// <summary>
        /// Rejects a null database up front, so no step has to check it again.
        /// </summary>
        public UsersToIdentityMigrator(Database db)
        {
            if (db == null)
            {
                throw new ArgumentNullException(nameof(db));
            }

            this.Database = db;
        }

        /// <summary>
        /// lockoutMaxFailures feeds both the policy row and whether lock state is carried over; for
        /// example, 5 enables lockout and 0 disables it.
        /// </summary>
        public void MigrateEverything(bool emailConfirmationRequired = false,
            bool manualConfirmationRequired = false, int lockoutMaxFailures = 5, bool searchDirectoryDNs = true)
        {
            // Config runs first. It reads UsersConfig and may add UserOptionsId to Role before the
            // role step touches that table.
            this.MigrateConfig(emailConfirmationRequired, manualConfirmationRequired, lockoutMaxFailures);
            // Directories are migrated before the DN searches because those searches need the
            // Schema, UseSSL and Port columns that this step creates.
            this.MigrateUserDirectories();
            this.MigrateRoles();
            // Lock state is carried into LockoutEndDate only when lockout is enabled, using the
            // same rule as the policy row (more than zero failures allowed).
            this.MigrateUsers(lockoutMaxFailures > 0);
            if (searchDirectoryDNs)
            {
                // The directory connection factory comes from the service container only when DN
                // searching is requested, so a caller that passes false needs no such
                // registration.
                var dircon = Pleasant.DependencyInjection.Service.Get<IDirectoryConnectionFactory>();
                this.SearchDirectoryGroupDNs(dircon);
                this.SearchDirectoryUserDNs(dircon);
            }

            // Runs the follow-on migrator only after every step above has finished, so it sees the
            // renamed and added columns.
            var identMig = new IdentityFromV4Migrator(Database);
            identMig.MigrateEverything();
        }

        /// <summary>
        /// Renames legacy User columns, adds the registration, lockout and stamp columns, and then
        /// rewrites each user row. The row rewrite needs UserName and DirectoryId, so the renames
        /// earlier in the method must come first.
        /// </summary>
        public void MigrateUsers(bool lockoutEnabled)
        {
            // A null schema part addresses the table by its bare name, as every table name in this
            // class does.
            var tname = new MetaTableName(null, "User");
            if (!Database.TableExists(tname))
            {
                Log.Warn("User table doesn't exist, skipping pre migration step");
                return;
            }

            // see UserMap
            if (Database.ColumnExists(tname, "Username"))
            {
                Database.RenameColumn(tname, "Username", "UserName");
                // The default is set before the nullability change so that rows inserted
                // afterwards without a name get "unnamed".
                Database.AlterDefault(tname, "UserName", new MetaDefaultValue(MetaDefaultValueType.Custom, "unnamed"));
                Database.AlterNotNullConstraint(tname, "UserName", false);
            }

            if (Database.ColumnExists(tname, "Password"))
            {
                Database.RenameColumn(tname, "Password", "PasswordHash");
            }

            if (Database.ColumnExists(tname, "FullName"))
            {
                Database.RenameColumn(tname, "FullName", "DisplayName");
            }

            if (Database.ColumnExists(tname, "UserDirectoryId"))
            {
                Database.RenameColumn(tname, "UserDirectoryId", "DirectoryId");
            }

            if (Database.ColumnExists(tname, "FailedLoginCount"))
            {
                Database.RenameColumn(tname, "FailedLoginCount", "LockoutFailureCount");
            }

            if (Database.ColumnExists(tname, "ForcePasswordChange"))
            {
                Database.RenameColumn(tname, "ForcePasswordChange", "RequiresPasswordChange");
            }

            // Non-nullable with a default of true, so every existing user row counts as confirmed
            // once the column is added.
            Database.CreateColumn(tname,
                new MetaColumn("RegistrationConfirmed", MetaColumnType.Boolean, false,
                    new MetaDefaultValue(true))); // migrate users defaulted to true
            if (Database.ColumnExists(tname, "Confirmed"))
            {
                Database.RenameColumn(tname, "Confirmed", "EmailConfirmed");
            }

            if (lockoutEnabled && Database.ColumnExists(tname, "LockedOut"))
            {
                // Nullable, so users who were not locked keep a null end date. The LockedOut
                // column itself is left in place.
                Database.CreateColumn(tname,
                    new MetaColumn("LockoutEndDate", MetaColumnType.DateTime, true, null));
                using (var cmd = Database.CreateCommand())
                {
                    // Locked users get the largest DateTime value as their end date, so the lock
                    // never runs out on its own.
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(tname),
                        Database.QuoteColumn("LockoutEndDate"), cmd.Parameter(DateTimeOffset.MaxValue.DateTime),
                        Database.QuoteColumn("LockedOut"), cmd.Parameter(true));
                    cmd.ExecuteNonQuery();
                }
            }

            // Both stamps start nullable and are filled with fresh GUID strings per row in the
            // loop below.
            Database.CreateColumn(tname, new MetaColumn("SecurityStamp", MetaColumnType.String255, true, null));
            Database.CreateColumn(tname, new MetaColumn("AccessStamp", MetaColumnType.String255, true, null));
            // The select list is the primary key columns plus UserName and DirectoryId. Each is
            // added only if missing, so a key that already includes one of them does not repeat
            // it.
            var pk = Database.GetPrimaryKey(tname);
            var userColumns = pk.Columns.ToList();
            if (!userColumns.Contains("UserName"))
            {
                userColumns.Add("UserName");
            }

            if (!userColumns.Contains("DirectoryId"))
            {
                userColumns.Add("DirectoryId");
            }

            DataTable dt;
            using (var cmd = Database.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT {0} FROM {1}", Database.QuoteColumns(userColumns),
                    Database.QuoteTable(tname));
                dt = cmd.ExecuteDataTable();
            }

            foreach (var user in dt.Select())
            {
                using (var cmd = Database.CreateCommand())
                {
                    // Builds a WHERE clause from every primary key column, each value bound as a
                    // parameter. A single-column key on Id gives one "Id = parameter" term, and a
                    // composite key joins its terms with AND.
                    var where =
                        string.Join(" AND ",
                            pk.Columns.Select(x => string.Format("{0} = {1}", Database.QuoteColumn(x), cmd.Parameter(user[x]))));

                    var username = user["UserName"].ToString();
                    // The "as" cast yields null when the column holds DBNull or a non-Guid value,
                    // and such users are treated as local.
                    var directoryId = user["DirectoryId"] as Guid?;
                    if (directoryId != null && directoryId != Guid.Empty) // has directory
                    {
                        // Only directory users lose the text from the last '@' on. For example,
                        // "jdoe@corp" becomes "jdoe" and "a@b@c" becomes "a@b". A name starting
                        // with '@' has an index of 0 and is left unchanged.
                        var lastat = username.LastIndexOf('@');
                        if (lastat > 0)
                        {
                            // strip off dns alias
                            username = username.Substring(0, lastat);
                        }
                    }

                    // Writes the username, with the alias stripped for directory users, and two
                    // independent new GUID strings for SecurityStamp and AccessStamp.
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2}, {3} = {4}, {5} = {6} WHERE {7}",
                        Database.QuoteTable(tname), Database.QuoteColumn("UserName"), cmd.Parameter(username),
                        Database.QuoteColumn("SecurityStamp"), cmd.Parameter(Guid.NewGuid().ToString()),
                        Database.QuoteColumn("AccessStamp"), cmd.Parameter(Guid.NewGuid().ToString()), where);
                    cmd.ExecuteNonQuery();
                }
            }

            // rename UserRole table so NH schema creation doesn't blow up
            if (Database.TableExists(new MetaTableName(null, "UserRole")))
            {
                // The rename runs last and only if UserRole still exists, so the method can run
                // again once the table is already called UserToRole.
                Database.RenameTable(new MetaTableName(null, "UserRole"), new MetaTableName(null, "UserToRole"));
            }
        }

        /// <summary>
        /// Renames and fills UserDirectory columns, writes a serialized directory schema for every
        /// row from its Path, and adds the SSL, port and credential columns with defaults.
        /// </summary>
        public void MigrateUserDirectories()
        {
            var tname = new MetaTableName(null, "UserDirectory");
            if (!Database.TableExists(tname))
            {
                Log.Warn("UserDirectory table doesn't exist, skipping pre migration step");
                return;
            }

            // see UserDirectoryMap
            if (Database.ColumnExists(tname, "Domain"))
            {
                // Everything inside this branch runs only while the old Domain column exists.
                // Name, Host and the Name constraint are therefore handled only on that first
                // pass.
                Database.RenameColumn(tname, "Domain", "Alias");
                Database.AlterDefault(tname, "Alias", new MetaDefaultValue(MetaDefaultValueType.Custom, "default"));
                Database.AlterNotNullConstraint(tname, "Alias", false);
                Database.CreateColumn(tname, new MetaColumn("Name", MetaColumnType.String255, true, null));
                using (var cmd = Database.CreateCommand())
                {
                    // Copies Alias into the new Name column for all rows. This has to happen
                    // before the nullability change on Name, so that no row is left with a null
                    // Name.
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2}", Database.QuoteTable(tname),
                        Database.QuoteColumn("Name"),
                        Database.QuoteColumn("Alias"));
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = Database.CreateCommand())
                {
                    // Host falls back to Alias only when it is null or empty; rows that already
                    // have a host keep it.
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {1} IS NULL OR {1} = {3}",
                        Database.QuoteTable(tname),
                        Database.QuoteColumn("Host"), Database.QuoteColumn("Alias"), cmd.Parameter(""));
                    cmd.ExecuteNonQuery();
                }

                Database.AlterNotNullConstraint(tname, "Name", false);
            }

            if (Database.ColumnExists(tname, "AutoImportEnabled"))
            {
                Database.RenameColumn(tname, "AutoImportEnabled", "AutoImport");
            }

            Database.CreateColumn(tname, new MetaColumn("Schema", MetaColumnType.StringText, true, null));
            // Path is created if absent so that the SELECT below always finds it. Rows on a newly
            // created column have a null Path.
            if (!Database.ColumnExists(tname, "Path"))
            {
                Database.CreateColumn(tname, new MetaColumn("Path", MetaColumnType.String255, true, null));
            }

            var pk = Database.GetPrimaryKey(tname);
            DataTable dt;
            using (var cmd = Database.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT {0}, {1} FROM {2}", Database.QuoteColumns(pk.Columns),
                    Database.QuoteColumn("Path"),
                    Database.QuoteTable(tname));
                dt = cmd.ExecuteDataTable();
            }

            // One schema object is reused for every row. Its BaseDN is overwritten and the object
            // is serialized to JSON again for each directory, so no row picks up another row's
            // path.
            var schema = new ActiveDirectorySchema();
            foreach (var path in dt.Select())
            {
                schema.BaseDN = path["Path"].ToString();
                using (var cmd = Database.CreateCommand())
                {
                    var where =
                        string.Join(" AND ",
                            pk.Columns.Select(
                                x => string.Format("{0} = {1}", Database.QuoteColumn(x), cmd.Parameter(path[x]))));
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3}", Database.QuoteTable(tname),
                        Database.QuoteColumn("Schema"),
                        cmd.Parameter(JsonConvert.SerializeObject(schema)), where);
                    cmd.ExecuteNonQuery();
                }
            }

            // Added before the Port branch so that the UPDATE there can mark SSL rows.
            Database.CreateColumn(tname, new MetaColumn("UseSSL", MetaColumnType.Boolean, false,
                new MetaDefaultValue(false))); // previously false by default
            if (!Database.ColumnExists(tname, "Port"))
            {
                // A directory table without Port gets the column with a default of 389, the
                // standard LDAP port.
                Database.CreateColumn(tname, new MetaColumn("Port", MetaColumnType.Int32, false, new MetaDefaultValue(389)));
            }
            else
            {
                // An existing Port column gets the same default of 389. Rows already on 636, the
                // LDAPS port, are switched to UseSSL true, and every other row keeps the false
                // default.
                Database.AlterDefault(tname, "Port", new MetaDefaultValue(389));
                Database.AlterNotNullConstraint(tname, "Port", false);
                using (var cmd = Database.CreateCommand())
                {
                    cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(tname),
                        Database.QuoteColumn("UseSSL"), cmd.Parameter(true), Database.QuoteColumn("Port"),
                        cmd.Parameter(636));
                    cmd.ExecuteNonQuery();
                }
            }

            // Non-nullable with a default of true, so existing directories keep allowing default
            // credentials.
            Database.CreateColumn(tname, new MetaColumn("AllowDefaultCredentials", MetaColumnType.Boolean, false,
                new MetaDefaultValue(true))); // previously true by default
        }

        /// <summary>
        /// Adjusts Role columns, renames the role-to-role link table, and folds each role's
        /// AssignedPermission identifiers into one JSON text column on the role.
        /// </summary>
        public void MigrateRoles()
        {
            var rolesTable = new MetaTableName(null, "Role");
            if (!Database.TableExists(rolesTable))
            {
                Log.Warn("Role table doesn't exist, skipping pre migration step");
                return;
            }

            if (Database.ColumnExists(rolesTable, "Name"))
            {
                Database.AlterDefault(rolesTable, "Name", new MetaDefaultValue(MetaDefaultValueType.Custom, "unnamed"));
                Database.AlterNotNullConstraint(rolesTable, "Name", false);
            }

            if (Database.ColumnExists(rolesTable, "UserDirectoryId"))
            {
                Database.RenameColumn(rolesTable, "UserDirectoryId", "DirectoryId");
            }

            // Renamed only if the old name still exists, like UserRole in MigrateUsers.
            if (Database.TableExists(new MetaTableName(null, "RoleRole")))
            {
                Database.RenameTable(new MetaTableName(null, "RoleRole"), new MetaTableName(null, "RoleToRole"));
            }

            var aptable = new MetaTableName(null, "AssignedPermission");
            // Without AssignedPermission the method returns here, but the Role changes above have
            // already been applied.
            if (!Database.TableExists(aptable))
            {
                Log.Warn("AssignedPermission table doesn't exist, skipping pre migration step");
                return;
            }

            // Nullable, so roles with no permissions are left at null.
            Database.CreateColumn(rolesTable, new MetaColumn("PermissionData", MetaColumnType.StringText, true, null));
            DataTable dt;
            using (var cmd = Database.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT {0} FROM {1}", Database.QuoteColumn("Id"),
                    Database.QuoteTable(rolesTable));
                dt = cmd.ExecuteDataTable();
            }

            // Makes one query per role id, so the number of round trips grows with the number of
            // roles.
            foreach (var id in dt.Select().Select(x => x["Id"]))
            {
                DataTable dt2;
                using (var cmd = Database.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}",
                        Database.QuoteColumn("Identifier"), Database.QuoteTable(aptable),
                        Database.QuoteColumn("RoleId"), cmd.Parameter(id));
                    dt2 = cmd.ExecuteDataTable();
                }

                // Drops null or non-string identifiers. Two identifiers, "a" and "b", serialize to
                // the JSON array ["a","b"].
                var permissions = dt2.Select().Select(x => x["Identifier"] as string).Where(x => x != null).ToList();
                if (permissions.Any())
                {
                    var permissionString = JsonConvert.SerializeObject(permissions);
                    if (!string.IsNullOrWhiteSpace(permissionString))
                    {
                        using (var cmd = Database.CreateCommand())
                        {
                            cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                Database.QuoteTable(rolesTable), Database.QuoteColumn("PermissionData"),
                                cmd.Parameter(permissionString), Database.QuoteColumn("Id"), cmd.Parameter(id));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the UserPolicy and UserOptions tables and their single rows from the first
        /// UsersConfig row, or from the defaults below when no such row exists. It also links an
        /// old default role to the options row.
        /// </summary>
        public void MigrateConfig(bool emailConfirmationRequired, bool manualConfirmationRequired, int lockoutMaxFailures)
        {
            // Defaults for an absent or empty UsersConfig: zero minimums, no maximum length and no
            // default role.
            int minPasswordLength = 0;
            int? maxPasswordLength = null;
            int minUpper = 0;
            int minLower = 0;
            int minDigit = 0;
            int minSpecial = 0;
            int minVariety = 0;
            Guid? defaultRoleId = null;
            // A new policy id is made on every call; it links the policy row to the options row
            // inserted below.
            Guid defaultPolicyId = Guid.NewGuid();
            bool foundOldConfig = false;
            var configTable = new MetaTableName(null, "UsersConfig");
            if (Database.TableExists(configTable))
            {
                DataTable dt;
                using (var cmd = Database.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0}", Database.QuoteTable(configTable));
                    dt = cmd.ExecuteDataTable();
                }

                // Only the first row is read, and any further rows are ignored.
                var row = dt.Select().FirstOrDefault();
                if (row != null)
                {
                    if (dt.Columns.Contains("MinPasswordLength"))
                    {
                        // Field<int> throws on a database null, so each of these non-nullable
                        // settings must hold a value whenever its column exists. The maximum
                        // length and the default role are read as nullable and may be null.
                        minPasswordLength = row.Field<int>("MinPasswordLength");
                    }

                    if (dt.Columns.Contains("MaxPasswordLength"))
                    {
                        maxPasswordLength = row.Field<int?>("MaxPasswordLength");
                    }

                    if (dt.Columns.Contains("MinUppercase"))
                    {
                        minUpper = row.Field<int>("MinUppercase");
                    }

                    if (dt.Columns.Contains("MinLowercase"))
                    {
                        minLower = row.Field<int>("MinLowercase");
                    }

                    if (dt.Columns.Contains("MinDigits"))
                    {
                        minDigit = row.Field<int>("MinDigits");
                    }

                    if (dt.Columns.Contains("MinSpecialChars"))
                    {
                        minSpecial = row.Field<int>("MinSpecialChars");
                    }

                    if (dt.Columns.Contains("PasswordVariety"))
                    {
                        minVariety = row.Field<int>("PasswordVariety");
                    }

                    if (dt.Columns.Contains("DefaultRoleId"))
                    {
                        defaultRoleId = row.Field<Guid?>("DefaultRoleId");
                    }

                    // Set only when a row was read; an existing but empty table still leads to the
                    // warning below.
                    foundOldConfig = true;
                }
            }

            if (!foundOldConfig)
            {
                Log.Warn("UsersConfig table doesn't exist or empty, using default configuration");
            }

            var policyTable = new MetaTableName(null, "UserPolicy");
            var optionsTable = new MetaTableName(null, "UserOptions");
            var table = new MetaTable(policyTable);
            table.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false));
            table.Columns.Add(new MetaColumn("Name", MetaColumnType.String255, false));
            table.Columns.Add(new MetaColumn("PasswordMinLength", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("PasswordMaxLength", MetaColumnType.Int32, true));
            table.Columns.Add(new MetaColumn("PasswordMinLower", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("PasswordMinUpper", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("PasswordMinDigits", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("PasswordMinSpecial", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("PasswordMinVariety", MetaColumnType.Int32, false));
            table.Columns.Add(new MetaColumn("LockoutEnabled", MetaColumnType.Boolean, false));
            table.Columns.Add(new MetaColumn("LockoutMaxFailures", MetaColumnType.Int32, false));
            // UserPolicy is defined with eleven columns, Id and Name included.
            Database.CreateTable(table);
            using (var cmd = Database.CreateCommand())
            {
                // Even-numbered placeholders hold values and odd-numbered ones hold quoted names,
                // so {1} pairs with {2} and so on. The argument order differs from the table
                // definition but stays paired. LockoutEnabled is derived as lockoutMaxFailures >
                // 0, and a missing maximum length is written as DBNull.
                cmd.CommandText = String.Format(
@"INSERT INTO {0} ({1}, {3}, {5}, {7}, {9}, {11}, {13}, {15}, {17}, {19}, {21}) VALUES ({2}, {4}, {6}, {8}, {10}, {12}, {14}, {16}, {18}, {20}, {22})",
                    Database.QuoteTable(policyTable),
                    Database.QuoteColumn("Id"), cmd.Parameter(defaultPolicyId), Database.QuoteColumn("Name"), cmd.Parameter("Default Policy"), Database.QuoteColumn("PasswordMinLength"), cmd.Parameter(minPasswordLength),
                    Database.QuoteColumn("PasswordMinUpper"), cmd.Parameter(minUpper), Database.QuoteColumn("PasswordMinLower"), cmd.Parameter(minLower), Database.QuoteColumn("PasswordMinDigits"), cmd.Parameter(minDigit),
                    Database.QuoteColumn("PasswordMinSpecial"), cmd.Parameter(minSpecial), Database.QuoteColumn("PasswordMinVariety"), cmd.Parameter(minVariety), Database.QuoteColumn("LockoutEnabled"), cmd.Parameter(lockoutMaxFailures > 0),
                    Database.QuoteColumn("LockoutMaxFailures"), cmd.Parameter(lockoutMaxFailures), Database.QuoteColumn("PasswordMaxLength"), cmd.Parameter(maxPasswordLength.HasValue ? (object)maxPasswordLength : DBNull.Value));

                cmd.ExecuteNonQuery();
            }

            table = new MetaTable(optionsTable);
            table.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false));
            table.Columns.Add(new MetaColumn("EmailConfirmationRequired", MetaColumnType.Boolean, false));
            table.Columns.Add(new MetaColumn("ManualConfirmationRequired", MetaColumnType.Boolean, false));
            table.Columns.Add(new MetaColumn("DefaultPolicyId", MetaColumnType.Guid, false));
            Database.CreateTable(table);
            using (var cmd = Database.CreateCommand())
            {
                // Writes the single options row under the fixed IdentityModel.UserOptionsId and
                // points DefaultPolicyId at the policy row inserted above.
                cmd.CommandText = string.Format(
                    "INSERT INTO {0} ({1}, {3}, {5}, {7}) VALUES ({2}, {4}, {6}, {8})",
                    Database.QuoteTable(optionsTable),
                    Database.QuoteColumn("Id"), cmd.Parameter(IdentityModel.UserOptionsId),
                    Database.QuoteColumn("EmailConfirmationRequired"), cmd.Parameter(emailConfirmationRequired), Database.QuoteColumn("ManualConfirmationRequired"),
                    cmd.Parameter(manualConfirmationRequired), Database.QuoteColumn("DefaultPolicyId"), cmd.Parameter(defaultPolicyId));
                cmd.ExecuteNonQuery();
            }

            // migrate defaultRoleId to the options table
            if (defaultRoleId != null)
            {
                var roleTable = new MetaTableName(null, "Role");
                if (Database.TableExists(roleTable))
                {
                    // Nullable, so every role except the default one keeps null in this column.
                    Database.CreateColumn(roleTable, new MetaColumn("UserOptionsId", MetaColumnType.Guid, true));
                    using (var cmd = Database.CreateCommand())
                    {
                        cmd.CommandText = string.Format(
                            "UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                            Database.QuoteTable(roleTable),
                            Database.QuoteColumn("UserOptionsId"), cmd.Parameter(IdentityModel.UserOptionsId),
                            Database.QuoteColumn("Id"), cmd.Parameter(defaultRoleId));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Connects to each directory that has a host and at least one role, binds with default
        /// credentials, and looks up every role's group by name. It stores the distinguished name
        /// when exactly one group matches.
        /// </summary>
        public void SearchDirectoryGroupDNs(IDirectoryConnectionFactory directoryConnectionFactory)
        {
            if (directoryConnectionFactory == null)
            {
                throw new ArgumentNullException("directoryConnectionFactory");
            }

            var directoryTable = new MetaTableName(null, "UserDirectory");
            var rolesTable = new MetaTableName(null, "Role");

            // These columns come from MigrateUserDirectories. Without them the method throws
            // before making any change.
            if (!Database.TableExists(directoryTable) || !Database.ColumnExists(directoryTable, "Id") ||
                !Database.ColumnExists(directoryTable, "Host") || !Database.ColumnExists(directoryTable, "Port") ||
                !Database.ColumnExists(directoryTable, "Schema") || !Database.ColumnExists(directoryTable, "UseSSL"))
            {
                throw new IdentityOperationException("UserDirectory table not prepared for SearchDirectoryGroupDNs");
            }

            // DirectoryId exists only after MigrateRoles has renamed UserDirectoryId.
            if (!Database.TableExists(rolesTable) || !Database.ColumnExists(rolesTable, "Id") ||
                !Database.ColumnExists(rolesTable, "Name") || !Database.ColumnExists(rolesTable, "DirectoryId"))
            {
                throw new IdentityOperationException("Role table not prepared for SearchDirectoryGroupDNs");
            }

            // Nullable, so roles that get no unique match are left with a null DN.
            Database.CreateColumn(rolesTable, new MetaColumn("DistinguishedName", MetaColumnType.String255, true));
            DataTable directories;
            using (var cmd = Database.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT * FROM {0}", Database.QuoteTable(directoryTable));
                directories = cmd.ExecuteDataTable();
            }

            // One directory object and one configuration object are reused for every row, and each
            // field is overwritten before use.
            var directory = new Model.UserDirectory();
            var configuration = new UsersToIdentityMigrationConfiguration();
            foreach (var row in directories.Select())
            {
                DataTable existing;
                using (var cmd = Database.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}",
                        Database.QuoteColumns(new[] {"Id", "Name"}), Database.QuoteTable(rolesTable),
                        Database.QuoteColumn("DirectoryId"), cmd.Parameter(row["Id"]));
                    existing = cmd.ExecuteDataTable();
                }

                var split = existing.Select();

                // Directories with no roles, or with a null Host, are skipped without a
                // connection.
                if (split.Any() && row["Host"] != DBNull.Value)
                {
                    directory.Host = row["Host"].ToString();
                    // These casts run before the try block. A null Port, UseSSL or Schema
                    // therefore throws out of the whole method instead of being logged per
                    // directory.
                    directory.Port = (int) row["Port"];
                    directory.AuthType = DirectoryAuthType.Negotiate;
                    directory.UseSSL = (bool) row["UseSSL"];
                    directory.Schema = (string) row["Schema"];
                    directory.AllowDefaultCredentials = true;
                    directory.ConnectionType = "ActiveDirectory";
                    try
                    {
                        IDirectoryConnection ldapSource = null;
                        // The connection is disposed at the end of each directory, whether or not
                        // the bind succeeds.
                        using (ldapSource = directoryConnectionFactory.CreateDirectoryConnection(directory, configuration))
                        {
                            // A null argument binds with the process's default credentials,
                            // matching AllowDefaultCredentials set above.
                            if (ldapSource.Bind(null))
                            {
                                // Reads the field mappings from the JSON that
                                // MigrateUserDirectories stored in Schema.
                                var schema = directoryConnectionFactory.GetSchemaSerializer(directory).DeserializeFrom(directory);
                                foreach (var dr in split)
                                {
                                    var query = directoryConnectionFactory.CreateDefaultGroupQuery(directory);
                                    query.AddFilter(schema.FieldMappings.GroupName, (string) dr["Name"]);
                                    var results = ldapSource.SearchGroups(query).ToList();
                                    // Exactly one match is required. Zero or several matching
                                    // groups leave that role's DN unset, with no log entry.
                                    if (results.Count == 1)
                                    {
                                        using(var cmd = Database.CreateCommand())
                                        {
                                            cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(rolesTable),
                                                Database.QuoteColumn("DistinguishedName"), cmd.Parameter(results.Single().DistinguishedName), Database.QuoteColumn("Id"), cmd.Parameter((Guid)dr["Id"]));
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // row["Name"] is the directory's Name column, which
                                // MigrateUserDirectories fills from Alias.
                                Log.Error(string.Format("Failed default binding for {0}, directory groups will need to be reimported for group sync to work properly", row["Name"]));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while connecting or searching is logged, and the loop moves
                        // on to the next directory.
                        Log.Error(string.Format("Failed to reimport group DNs for {0}, directory groups will need to be reimported for group sync to work properly", row["Name"]), e);
                    }
                }
            }
        }

        /// <summary>
        /// Works like SearchDirectoryGroupDNs but for users: it matches each directory user by
        /// UserName through the schema's user name mapping and stores the DN only on a single
        /// match.
        /// </summary>
        public void SearchDirectoryUserDNs(IDirectoryConnectionFactory directoryConnectionFactory)
        {
            if (directoryConnectionFactory == null)
            {
                throw new ArgumentNullException("directoryConnectionFactory");
            }

            var directoryTable = new MetaTableName(null, "UserDirectory");
            var userTable = new MetaTableName(null, "User");

            if (!Database.TableExists(directoryTable) || !Database.ColumnExists(directoryTable, "Id") ||
                !Database.ColumnExists(directoryTable, "Host") || !Database.ColumnExists(directoryTable, "Port") ||
                !Database.ColumnExists(directoryTable, "Schema") || !Database.ColumnExists(directoryTable, "UseSSL"))
            {
                throw new IdentityOperationException("UserDirectory table not prepared for SearchDirectoryUserDNs");
            }

            // UserName and DirectoryId exist only after MigrateUsers has renamed them.
            if (!Database.TableExists(userTable) || !Database.ColumnExists(userTable, "Id") ||
                !Database.ColumnExists(userTable, "UserName") || !Database.ColumnExists(userTable, "DirectoryId"))
            {
                throw new IdentityOperationException("User table not prepared for SearchDirectoryUserDNs");
            }

            // Nullable, so users without a unique directory match keep a null DN.
            Database.CreateColumn(userTable, new MetaColumn("DistinguishedName", MetaColumnType.String255, true));
            DataTable directories;
            using (var cmd = Database.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT * FROM {0}", Database.QuoteTable(directoryTable));
                directories = cmd.ExecuteDataTable();
            }

            var directory = new Model.UserDirectory();
            var configuration = new UsersToIdentityMigrationConfiguration();
            foreach (var row in directories.Select())
            {
                DataTable existing;
                using (var cmd = Database.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = {3}",
                        Database.QuoteColumns(new[] {"Id", "UserName"}), Database.QuoteTable(userTable),
                        Database.QuoteColumn("DirectoryId"), cmd.Parameter(row["Id"]));
                    existing = cmd.ExecuteDataTable();
                }

                var split = existing.Select();

                // Directories with no users, or with a null Host, are skipped.
                if (split.Any() && row["Host"] != DBNull.Value)
                {
                    directory.Host = row["Host"].ToString();
                    // As with groups, these casts sit outside the try block, so a null value ends
                    // the method with an exception.
                    directory.Port = (int) row["Port"];
                    directory.AuthType = DirectoryAuthType.Negotiate;
                    directory.UseSSL = (bool) row["UseSSL"];
                    directory.Schema = (string) row["Schema"];
                    directory.AllowDefaultCredentials = true;
                    directory.ConnectionType = "ActiveDirectory";
                    try
                    {
                        IDirectoryConnection ldapSource = null;
                        using (ldapSource = directoryConnectionFactory.CreateDirectoryConnection(directory, configuration))
                        {
                            if (ldapSource.Bind(null))
                            {
                                var schema = directoryConnectionFactory.GetSchemaSerializer(directory).DeserializeFrom(directory);
                                foreach (var dr in split)
                                {
                                    var query = directoryConnectionFactory.CreateDefaultUserQuery(directory);
                                    // The filter uses the stored UserName, which MigrateUsers has
                                    // already stripped of any "@alias" suffix for directory users.
                                    query.AddFilter(schema.FieldMappings.UserName, (string) dr["UserName"]);
                                    var results = ldapSource.SearchUsers(query).ToList();
                                    // Zero or several matching users leave the DN null without
                                    // logging.
                                    if (results.Count == 1)
                                    {
                                        using(var cmd = Database.CreateCommand())
                                        {
                                            cmd.CommandText = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", Database.QuoteTable(userTable),
                                                Database.QuoteColumn("DistinguishedName"), cmd.Parameter(results.Single().DistinguishedName), Database.QuoteColumn("Id"), cmd.Parameter((Guid)dr["Id"]));
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Log.Error(string.Format("Failed default binding for {0}, directory users will need to be reimported for user sync to work properly", row["Name"]));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are logged per directory, and the remaining directories are
                        // still searched.
                        Log.Error(string.Format("Failed to reimport user DNs for {0}, directory users will need to be reimported for user sync to work properly", row["Name"]), e);
                    }
                }
            }
        }
    }
}
