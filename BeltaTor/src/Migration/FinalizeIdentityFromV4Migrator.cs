/*
 * Repairs the stored users and roles of a user directory whose unique directory ids the
 * directory's validator rejects. FinishUniqueDirectoryIdMigration loads the directory under a
 * lock, applies new bind credentials and, optionally, a new id attribute, binds, and then passes
 * each rejected user and role to FixInvalidUser or FixInvalidRole. Each fixer first treats the old
 * id as a distinguished name and, if that fails, searches by name; an entry still unmatched gets a
 * blank id and a warning. IsUserDirectoryValid decides whether the directory is saved, and
 * NextInvalidUserDirectory and HasInvalidUserDirectory use it to find directories that still need
 * this pass.
 */
using System;
using System.Linq;
using NHibernate;
using MelveTec;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using BeltaTor.Model;
using Pleasant.Logging;

namespace BeltaTor.Migration
{
    public class FinalizeIdentityFromV4Migrator
    {
        /// <summary>
        /// Built once in the constructor and passed to every directory connection this instance
        /// creates.
        /// </summary>
        private readonly IIdentityConfiguration identityConfiguration;
        private readonly IDirectoryConnectionFactory directoryConnectionFactory;

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public FinalizeIdentityFromV4Migrator(IIdentityConfigurationSource identityConfigSource, IDirectoryConnectionFactory directoryConnectionFactory)
        {
            this.identityConfiguration = identityConfigSource.Build();
            this.directoryConnectionFactory = directoryConnectionFactory;
        }

        /// <summary>
        /// Passing null leaves the schema's unique-id attribute unchanged, because only a non-blank
        /// attribute is applied.
        /// </summary>
        [Obsolete("Use the four parameter version")]
        public bool FinishUniqueDirectoryIdMigration(Guid userDirectoryId, string newUsername, string newPassword)
        {
            return FinishUniqueDirectoryIdMigration(userDirectoryId, newUsername, newPassword, null);
        }

        /// <summary>
        /// Returns true only if the bind succeeded, no exception escaped and every rejected user
        /// and role was either resolved or blanked. A single failed fix makes the result false, but
        /// the remaining entries are still processed.
        /// </summary>
        public bool FinishUniqueDirectoryIdMigration(Guid userDirectoryId, string newUsername, string newPassword, string newUniqueDirectoryIdAttribute)
        {
            try
            {
                using (var scope = new TransactionDataScope())
                {
                    IQuery udQuery = scope.Repository.Hql(HqlMode.SqlQuote, "from UserDirectory d where d.Id = ?", userDirectoryId);
                    // LockMode.Upgrade locks the directory row for update until the transaction
                    // ends, so concurrent runs cannot interleave on the same directory.
                    udQuery.SetLockMode("d", LockMode.Upgrade);
                    // If no directory has this id, the result is null and the next assignment
                    // throws; the outer catch turns that into false.
                    var userDirectory = udQuery.UniqueResult<IUserDirectory>();
                    userDirectory.Username = newUsername;
                    userDirectory.PlainTextPassword = newPassword;

                    IDirectoryConnection connection = directoryConnectionFactory.CreateDirectoryConnection(userDirectory, identityConfiguration);
                    // The connection is built from the directory with the new credentials already
                    // set. If the bind fails, the method returns false before FlushAndComplete and
                    // before any user or role is examined.
                    if (!connection.Bind(null))
                    {
                        Log.Error("Unable to bind to " + userDirectory.Name);
                        return false;
                    }

                    IDirectoryValidator validator = directoryConnectionFactory.GetDirectoryValidator(userDirectory);

                    IDirectorySchemaSerializer schemaSerializer = directoryConnectionFactory.GetSchemaSerializer(userDirectory);
                    DirectorySchema schema = schemaSerializer.DeserializeFrom(userDirectory);
                    // Only a non-blank attribute replaces the schema's unique-id mapping, and it
                    // is written back into the directory before any entry is fixed.
                    if (!String.IsNullOrWhiteSpace(newUniqueDirectoryIdAttribute))
                    {
                        schema.FieldMappings.UniqueDirectoryId = newUniqueDirectoryIdAttribute;
                        schemaSerializer.SerializeTo(userDirectory, schema);
                    }

                    bool migrated = true;
                    // Only entries whose current id the validator rejects are touched; entries
                    // with valid ids are left unchanged.
                    foreach (IUser user in userDirectory.Users.Where(user => !validator.ValidateUniqueDirectoryId(user.Info.UniqueDirectoryId)))
                    {
                        if (!FixInvalidUser(scope.Repository, connection, schema, user, userDirectory))
                        {
                            migrated = false;
                        }
                    }

                    foreach (IRole role in userDirectory.Roles.Where(role => !validator.ValidateUniqueDirectoryId(role.UniqueDirectoryId)))
                    {
                        if (!FixInvalidRole(scope.Repository, connection, schema, role, userDirectory))
                        {
                            migrated = false;
                        }
                    }

                    // The directory is saved only if it now passes validation, and that check
                    // skips disabled and disconnected entries. FlushAndComplete runs whether or
                    // not the directory passed.
                    if (IsUserDirectoryValid(userDirectory))
                    {
                        scope.Repository.Save(userDirectory);
                    }

                    scope.FlushAndComplete();
                    return migrated;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true when the user is matched, or when it is marked disconnected after the name
        /// search finds no single match. It returns false only if the name search throws.
        /// </summary>
        private bool FixInvalidUser(DataRepository repo, IDirectoryConnection directoryConnection, DirectorySchema schema, IUser user, IUserDirectory userDirectory)
        {
            DirectoryQuery query = directoryConnectionFactory.CreateDefaultUserQuery(userDirectory);
            // Removes the default filters so the query holds only what is set below: the
            // distinguished-name base first, then the user-name filter.
            query.ClearFilters();

            // First try the old uniqueDirectoryId as a distinguished name
            // if that doesn't work, we'll search
            if (!String.IsNullOrWhiteSpace(user.Info.UniqueDirectoryId))
            {
                // The default base and its absolute flag are saved here so they can be restored
                // for the name search if the distinguished-name lookup fails.
                string uniqueDirectoryIdDN = query.Base;
                bool isBaseIdDN = query.AbsoluteBase;
                // The old id becomes an absolute search base, which makes the search look up
                // exactly that entry.
                query.Base = user.Info.UniqueDirectoryId;
                query.AbsoluteBase = true;

                try
                {
                    // Single throws InvalidOperationException on zero or several results; that
                    // exception is caught here, so the name search is tried next.
                    DirectoryUser directoryUser = directoryConnection.SearchUsers(query).Single();
                    user.Info.UniqueDirectoryId = directoryUser.UniqueDirectoryId;
                    repo.Save(user);
                    return true;
                }
                catch (IdentityOperationException ex)
                {
                    Log.DebugFormat("Unable to locate user {0} by Distinguished Name: {1}", user.UserName, user.Info.UniqueDirectoryId, ex);
                }
                catch (InvalidOperationException ex)
                {
                    Log.DebugFormat("Unable to locate user {0} by Distinguished Name: {1}", user.UserName, user.Info.UniqueDirectoryId, ex);
                }

                // If we've gotten this far we are reverting back and doing a query
                query.Base = uniqueDirectoryIdDN;
                query.AbsoluteBase = isBaseIdDN;
                Log.Info(String.Format(BeltaTor_Resources.NoRecordFoundFallbackToName, "User", user.Info.UniqueDirectoryId, "UserName"));
            }

            // The search uses the schema's user-name attribute with the stored user name, under
            // the restored default base.
            query.AddFilter(schema.FieldMappings.UserName, user.UserName);

            try
            {
                var searchResults = directoryConnection.SearchUsers(query).ToList();
                // Exactly one match is adopted. Zero matches and several matches are handled the
                // same way: they are logged and the user is blanked.
                if (searchResults.Count == 1)
                {
                    user.Info.UniqueDirectoryId = searchResults.First().UniqueDirectoryId;
                    repo.Save(user);
                    return true;
                }

                // The logged query is "base -> query string", for example "ou=Staff -> Q" for base
                // "ou=Staff" and query string Q, or just Q when the base is blank.
                string ldapQuery = (String.IsNullOrWhiteSpace(query.Base) ? "" : query.Base + " -> ") + query.QueryString;
                Log.Info(String.Format(BeltaTor_Resources.ResultsCountForQuery, searchResults.Count, ldapQuery));
                MarkUserAsDisconnected(user);
                // A blanked user counts as handled, so it does not make the migration result
                // false.
                return true;
            }
            catch (Exception ex)
            {
                // A search error leaves the user unchanged and makes the overall result false.
                Log.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Works like FixInvalidUser but for groups: it tries a lookup by distinguished name, then
        /// a search on the schema's group-name attribute with the role name, and blanks the role if
        /// there is not exactly one match.
        /// </summary>
        private bool FixInvalidRole(DataRepository repo, IDirectoryConnection directoryConnection, DirectorySchema schema, IRole role, IUserDirectory userDirectory)
        {
            DirectoryQuery query = directoryConnectionFactory.CreateDefaultGroupQuery(userDirectory);
            query.ClearFilters();

            // First try the old uniqueDirectoryId as a distinguished name
            // if that doesn't work, we'll search
            if (!String.IsNullOrWhiteSpace(role.UniqueDirectoryId))
            {
                string uniqueDirectoryIdDN = query.Base;
                bool isBaseIdDN = query.AbsoluteBase;
                query.Base = role.UniqueDirectoryId;
                query.AbsoluteBase = true;

                try
                {
                    // As for users, an ambiguous or empty result from Single is caught by the
                    // InvalidOperationException handler.
                    DirectoryGroup group = directoryConnection.SearchGroups(query).Single();
                    role.UniqueDirectoryId = group.UniqueDirectoryId;
                    repo.Save(role);
                    return true;
                }
                catch (IdentityOperationException ex)
                {
                    Log.DebugFormat("Unable to locate role {0} by Distinguished Name: {1}", role.Name, role.UniqueDirectoryId, ex);
                }
                catch (InvalidOperationException ex)
                {
                    Log.DebugFormat("Unable to locate role {0} by Distinguished Name: {1}", role.Name, role.UniqueDirectoryId, ex);
                }

                // If we've gotten this far we are reverting back and doing a query
                query.Base = uniqueDirectoryIdDN;
                query.AbsoluteBase = isBaseIdDN;
                Log.Info(String.Format(BeltaTor_Resources.NoRecordFoundFallbackToName, "Role", role.UniqueDirectoryId, "Name"));
            }

            // Under the restored default group base, the role name is matched against the schema's
            // group-name attribute.
            query.AddFilter(schema.FieldMappings.GroupName, role.Name);

            try
            {
                var searchResults = directoryConnection.SearchGroups(query).ToList();
                // Only a single match is adopted; an ambiguous or empty result blanks the role and
                // still returns true.
                if (searchResults.Count == 1)
                {
                    role.UniqueDirectoryId = searchResults.First().UniqueDirectoryId;
                    repo.Save(role);
                    return true;
                }

                string ldapQuery = (String.IsNullOrWhiteSpace(query.Base) ? "" : query.Base + " -> ") + query.QueryString;
                Log.Info(String.Format(BeltaTor_Resources.ResultsCountForQuery, searchResults.Count, ldapQuery));
                MarkRoleAsDisconnected(role);
                return true;
            }
            catch (Exception ex)
            {
                // A search error leaves the role unchanged and returns false.
                Log.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Blanks the user's id and saves the user through a new DataScope rather than the
        /// repository passed to the fixer.
        /// </summary>
        private static void MarkUserAsDisconnected(IUser user)
        {
            using (var repo = new DataScope())
            {
                user.Info.UniqueDirectoryId = String.Empty;
                Log.WarnFormat(BeltaTor_Resources.MigrationFinalizationFailure, user.DirectoryQualifiedName());
                repo.Repository.Save(user);
            }
        }

        /// <summary>
        /// Blanks the role's id and saves the role through a new DataScope rather than the
        /// repository passed to the fixer.
        /// </summary>
        private static void MarkRoleAsDisconnected(IRole role)
        {
            using (var repo = new DataScope())
            {
                role.UniqueDirectoryId = String.Empty;
                Log.WarnFormat(BeltaTor_Resources.MigrationFinalizationFailure, role.DirectoryQualifiedName());
                repo.Repository.Save(role);
            }
        }

        public bool HasInvalidUserDirectory()
        {
            // This loads and checks every directory, the same work as NextInvalidUserDirectory.
            return NextInvalidUserDirectory() != null;
        }

        public IUserDirectory NextInvalidUserDirectory()
        {
            // Returns the first directory, in list order, that fails IsUserDirectoryValid. It
            // returns null when every directory passes, including when there are none.
            using (var scope = new ReadTransactionDataScope())
            {
                var userDirectories = scope.Repository.List<IUserDirectory>();
                return userDirectories.FirstOrDefault(userDirectory => !IsUserDirectoryValid(userDirectory));
            }
        }

        public bool IsUserDirectoryValid(IUserDirectory userDirectory)
        {
            IDirectoryValidator validator = directoryConnectionFactory.GetDirectoryValidator(userDirectory);
            // Disabled users and disconnected users and roles are left out before the ids are
            // checked. If nothing remains, All returns true on the empty lists, so the directory
            // counts as valid.
            var validUsers = userDirectory.Users.Where(user => user.Info.Disabled == false && user.IsDisconnected() == false).ToList();
            var validRoles = userDirectory.Roles.Where(role => role.IsDisconnected() == false).ToList();

            return
                validUsers.All(user => validator.ValidateUniqueDirectoryId(user.Info.UniqueDirectoryId)) &&
                validRoles.All(role => validator.ValidateUniqueDirectoryId(role.UniqueDirectoryId));
        }
    }
}
