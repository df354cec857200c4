/*
 * Pulls user and role data from a directory connection into local TUser and TRole entities. Each
 * public entry point converts the incoming context and entity to the generic types and checks for
 * nulls. It then looks the entity up on the connection, throwing IdentityOperationException if it
 * is absent, and runs virtual Execute helpers that copy fields and replace directory-sourced
 * memberships. Helpers return true when something changed, and their results are OR-ed so a later
 * step never hides an earlier change. User field sync is gated on the injected email and phone
 * validators.
 */
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BeltaTor.DirectoryServices
{
    /// <summary>
    /// The generic parameters let one sync routine serve concrete user, role and context types, and
    /// subclasses can override the protected Execute helpers.
    /// </summary>
    public class DirectorySync<TUser, TRole, TContext> : IDirectorySync where TUser : class, IUser where TRole : class, IRole where TContext : class, IIdentityOperationContext
    {
        protected IEmailValidation EmailValidation { get; }
        protected IPhoneValidation PhoneValidation { get; }

        public DirectorySync(IEmailValidation emailValidation, IPhoneValidation phoneValidation)
            : base()
        {
            this.EmailValidation = emailValidation ?? throw new ArgumentNullException(nameof(emailValidation));
            this.PhoneValidation = phoneValidation ?? throw new ArgumentNullException(nameof(phoneValidation));
        }

        public bool SyncUser(IIdentityOperationContext context, IDirectoryConnection connection, IUser user, bool syncFields, bool syncRoles)
        {
            // Only the converted user is null-checked, and that happens before the connection
            // check; the converted context is never checked.
            var ctx = context.Convert<TContext>();
            var iUser = user.Convert<TUser>();
            if (iUser == null) { throw new ArgumentNullException("user"); }
            var u = iUser;
            if (connection == null) { throw new ArgumentNullException(nameof(connection)); }
            // With both flags false it returns false before any directory lookup, so the
            // connection is never queried.
            if (!syncFields && !syncRoles)
            {
                return false;
            }
            // A user missing from the directory is an error, not a no-op; the message carries the
            // user name, directory id and directory name.
            var dirUser = connection.GetUser(user) ?? throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate, user.UserName, user.Info.UniqueDirectoryId, user.Directory.Name));
            bool updated = false;
            if (syncFields)
            {
                updated = ExecuteSyncUserFields(ctx, u, dirUser);
            }
            if (syncRoles)
            {
                var userGroups = connection.GetGroupsForUser(dirUser);
                // The call sits left of the OR, so roles are still synced when fields already
                // changed, and a field change is not lost if roles are unchanged.
                updated = ExecuteUpdateRolesForUser(ctx, u, userGroups) || updated;
            }
            if (updated)
            {
                // The access stamp changes only when something was updated, and the debug log
                // records the new stamp value.
                u.Info.UpdateAccessStamp();
                LogManager.GetLogger("ClaimMismatchLogger").DebugFormat("Directory {0} sync of user updating access stamp for {1}: {2}", user.Directory.Name, user.DisplayName, user.Info.AccessStamp);
            }
            return updated;
        }

        public bool UpdateRolesForUser(IIdentityOperationContext context, IDirectoryConnection connection, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var iUser = user.Convert<TUser>();
            if (iUser == null) { throw new ArgumentNullException("user"); }
            var u = iUser;
            if (connection == null) { throw new ArgumentNullException(nameof(connection)); }
            var dirUser = connection.GetUser(user) ?? throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate, user.UserName, user.Info.UniqueDirectoryId, user.Directory.Name));
            var userGroups = connection.GetGroupsForUser(dirUser);
            return ExecuteUpdateRolesForUser(ctx, u, userGroups);
        }

        public bool SyncRole(IIdentityOperationContext context, IDirectoryConnection connection, IRole role)
        {
            var ctx = context.Convert<TContext>();
            var iRole = role.Convert<TRole>();
            if (iRole == null) { throw new ArgumentNullException("role"); }
            var r = iRole;
            if (connection == null) { throw new ArgumentNullException(nameof(connection)); }
            var dirRole = connection.GetGroup(role.UniqueDirectoryId) ?? throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate, role.Name, role.UniqueDirectoryId, role.Directory.Name));
            var roleUsers = connection.GetUsersForGroup(dirRole);
            bool updated = ExecuteSyncRoleFields(ctx, r, dirRole);
            // As in SyncUser, the helper call comes first so member sync always runs, and an
            // earlier field change still yields true.
            updated = ExecuteUpdateUsersForRole(ctx, r, roleUsers) || updated;
            return updated;
        }

        public bool UpdateUsersForRole(IIdentityOperationContext context, IDirectoryConnection connection, IRole role)
        {
            var ctx = context.Convert<TContext>();
            var iRole = role.Convert<TRole>();
            if (iRole == null) { throw new ArgumentNullException("role"); }
            var r = iRole;
            if (connection == null) { throw new ArgumentNullException(nameof(connection)); }
            var dirRole = connection.GetGroup(role.UniqueDirectoryId) ?? throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate, role.Name, role.UniqueDirectoryId, role.Directory.Name));
            var roleUsers = connection.GetUsersForGroup(dirRole);
            return ExecuteUpdateUsersForRole(ctx, r, roleUsers);
        }
        
        public IEnumerable<IdentityValidationMessage> ValidateDirectoryUser(IIdentityOperationContext context, DirectoryUser user)
        {
            // Passes null as the local user, so validators must handle a missing user; messages
            // are returned rather than thrown.
            return ExecuteValidateSyncUser(context, null, user);
        }

        #region Helpers

        protected virtual bool ExecuteSyncUserFields(TContext context, TUser user, DirectoryUser dirUser)
        {
            // Validation runs before any copy is attempted, so a bad email or phone throws
            // IdentityValidationException with all messages and leaves the user's fields as they
            // were.
            var validation = ExecuteValidateSyncUser(context, user, dirUser);
            if (validation.Any())
            {
                throw new IdentityValidationException(validation);
            }
            return dirUser.CopyToUser(user, true);
        }

        protected virtual bool ExecuteSyncRoleFields(TContext context, TRole role, DirectoryGroup dirRole)
        {
            return dirRole.CopyToRole(role);
        }

        protected virtual bool ExecuteUpdateRolesForUser(TContext context, TUser user, IEnumerable<DirectoryGroup> groups)
        {
            // The scope is disposed when the block ends, including on the early return of true.
            using (var scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                // Only roles with a Directory are compared and replaced, so roles whose Directory
                // is null are kept untouched.
                var currentRoleIds = user.DirectRoles.Where(x => x.Directory != null).ToList();
                // Both sides are lowercased, so matching ignores case; a group id "ABC" finds a
                // stored role id "abc".
                var newGroupIds = groups.Select(x => x.UniqueDirectoryId.ToLowerInvariant()).ToList();
                // Candidate roles must belong to the user's own directory; groups with no matching
                // local role are silently skipped.
                var newRoles = scope.Repository.Linq<TRole>().Where(x => x.Directory == user.Directory && newGroupIds.Contains(x.UniqueDirectoryId.ToLowerInvariant())).ToList();
                // The two-way Except compares the lists as sets. With current {A,B} and new {B}, A
                // remains, so membership is rewritten. Equal sets return false without touching
                // the list, and duplicates alone never count as a change.
                if (currentRoleIds.Except(newRoles).Any() || newRoles.Except(currentRoleIds).Any())
                {
                    // Removes every directory-sourced role and then adds the queried ones, so
                    // directory membership is mirrored exactly.
                    user.DirectRoles.RemoveMatching(x => x.Directory != null);
                    user.DirectRoles.AddRange(newRoles);
                    return true;
                }
            }
            return false;
        }

        protected virtual bool ExecuteUpdateUsersForRole(TContext context, TRole role, IEnumerable<DirectoryUser> users)
        {
            using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
            {
                // Same procedure as the role update, applied to a role's direct users; it queries
                // IUser rather than TUser and matches against Info.UniqueDirectoryId.
                var currentUserIds = role.DirectUsers.Where(x => x.Directory != null).ToList();
                var newUserIds = users.Select(x => x.UniqueDirectoryId.ToLowerInvariant()).ToList();
                var newUsers = scope.Repository.Linq<IUser>().Where(x => x.Directory == role.Directory && newUserIds.Contains(x.Info.UniqueDirectoryId.ToLowerInvariant())).ToList();
                if (currentUserIds.Except(newUsers).Any() || newUsers.Except(currentUserIds).Any())
                {
                    role.DirectUsers.RemoveMatching(x => x.Directory != null);
                    role.DirectUsers.AddRange(newUsers);
                    return true;
                }
            }
            return false;
        }

        protected virtual IEnumerable<IdentityValidationMessage> ExecuteValidateSyncUser(IIdentityOperationContext context, IUser user, DirectoryUser dirUser)
        {
            var validation = new List<IdentityValidationMessage>();
            // A null Email or Phone skips that validator. Messages from both are collected, so an
            // empty list means the values passed.
            if (dirUser.Email != null)
            {
                validation.AddRange(EmailValidation.Validate(user, dirUser.Email, context.Config));
            }
            if (dirUser.Phone != null)
            {
                validation.AddRange(PhoneValidation.Validate(user, dirUser.Phone, context.Config));
            }
            return validation;
        }

        #endregion
    }
}
