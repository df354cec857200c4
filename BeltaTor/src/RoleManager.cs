/*
 * Manages roles in an identity store: saving, deleting, setting child roles and permissions, and
 * changing which users belong directly to a role. Each public operation converts the untyped
 * context and role to the generic types and checks its arguments. It then runs
 * ValidatePermissions, an operation-specific validation step and an execute step, and raises a
 * domain event once that step returns. The protected virtual steps let a subclass change
 * validation or persistence without changing this order. Changes to permissions, child roles or
 * membership refresh and save the affected users' access stamps, and IRemoveRoleValidation is
 * consulted before child-role, permission and user-removal changes, which are refused when it
 * reports a problem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Events.Role;
using BeltaTor.Events.User;
using BeltaTor.Model;
using BeltaTor.Validation;
using MelveTec.Linq;
using BeltaTor.Localization;
using Pleasant.Logging;

namespace BeltaTor
{
	public class RoleManager<TRole, TUser, TContext> : IRoleManager
		where TRole : class, IRole where TUser : class, IUser where TContext : class, IIdentityOperationContext
	{
	    /// <summary>
	    /// Set once by the constructor and used by SetChildRoles, SetPermissions and
	    /// ValidateRemoveUser to decide whether a change must be refused.
	    /// </summary>
	    protected IRemoveRoleValidation RemoveRoleValidation { get; private set; }
		/// <summary>
		/// One logger shared by every instance of a given closed generic type; it records
		/// persistence failures before they are rethrown as IdentityOperationException.
		/// </summary>
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The validation dependency is required, so a null argument fails here instead of later
        /// during a child-role, permission or removal call.
        /// </summary>
        public RoleManager(IRemoveRoleValidation removeRoleValidation) {
            if (removeRoleValidation == null) {
                throw new ArgumentNullException("removeRoleValidation");
            }

            RemoveRoleValidation = removeRoleValidation;
        }

        #region Save

        /// <summary>
        /// Create or update a role. The steps run in order: the permission check, rule validation,
        /// persistence, and then the SaveRoleEvent. Any exception stops the sequence, so the event
        /// is raised only after a save that did not throw.
        /// </summary>
        public void Save(IIdentityOperationContext context, IRole role) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;

            ValidatePermissions(convertedContext);
            ValidateRole(convertedContext, typedRole);
            ExecuteSave(convertedContext, typedRole);
            DomainEvents.Raise(new SaveRoleEvent(convertedContext, typedRole));
        }

        /// <summary>
        /// Every public operation calls this first. A missing acting user is refused in the same
        /// way as a user without AdministerUsersPermission, and the exception carries that acting
        /// user.
        /// </summary>
        protected virtual void ValidatePermissions(TContext context) {
            if (context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUsersPermission())) {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(),
                    BeltaTor_Resources.PermissionDeniedModifyRole, context.ActingUser);
            }
        }

        /// <summary>
        /// An existing role is one with a non-empty Id. For such a role, the stored copy is loaded
        /// through a separate New scope and compared with the incoming instance. The directory link
        /// may not change, and a directory role keeps its name. A new role may not carry a
        /// directory at all.
        /// </summary>
        protected virtual void ValidateRole(TContext context, TRole role) {
            using (var scope = new DataScope(RepoSource.Inherit<TRole>())) {
                if (role.Id != Guid.Empty) {
                    // modify
                    IRole oldRole;
                    using (var newScope = new DataScope(RepoSource.New<TRole>())) {
                        oldRole = newScope.Repository.Single<TRole>(role.Id);
                    }
                    // Both sides are reduced to a nullable directory Id, so null equals null. For
                    // example, a role that had a directory but is now submitted without one
                    // compares a value with null and is rejected.
                    if (!Equals(role.Directory != null ? role.Directory.Id : new Guid?(),
                            oldRole.Directory != null ? oldRole.Directory.Id : new Guid?())) {
                        throw new IdentityOperationException(BeltaTor_Resources.RolesMayNotHaveDirectory);
                    } else if (oldRole.Directory != null
                               && !string.Equals(role.Name, oldRole.Name, StringComparison.InvariantCulture)) {
                        throw new IdentityOperationException(BeltaTor_Resources.DirectoryRolesCannotBeRenamed);
                    }
                } else if (role.Directory != null) {
                    throw new IdentityOperationException(
                        BeltaTor_Resources.RolesCannotBeCreatedFromDirectoryEntries);
                }

                // The name check runs after the directory rules, so a blank name on a directory
                // mismatch reports the directory error instead.
                if (string.IsNullOrEmpty(role.Name)) {
                    throw new IdentityValidationException("Name", BeltaTor_Resources.NameCannotBeBlank);
                }

                {
                    // The uniqueness check ignores case and compares only against roles without a
                    // directory, and it excludes the role itself so that re-saving does not clash
                    // with its own row. For example, saving "Admins" when a local role "admins"
                    // with another Id exists gives DuplicateRole.
                    var tmp = scope.Repository.Linq<TRole>().SingleOrDefault(x => x.Name.ToLowerInvariant() == role.Name.ToLowerInvariant() && x.Directory == null
                        && x.Id != role.Id);

                    if (tmp != null) {
                        throw new IdentityValidationException("Name", BeltaTor_Resources.DuplicateRole);
                    }
                }
            }
        }

        /// <summary>
        /// Any repository failure is logged with its detail and rethrown as
        /// IdentityOperationException, with the original kept as the inner exception.
        /// </summary>
        protected virtual void ExecuteSave(TContext context, TRole role) {
            using (var scope = new DataScope(RepoSource.Inherit<TRole>())) {
                try {
                    scope.Repository.Save(role);
                } catch (Exception ex) {
                    Log.Error("Error saving role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.SaveRoleFailedSeeLog, ex);
                }
            }
        }

        #endregion

        #region Remove

        /// <summary>
        /// A role with an empty Id was never saved, so it is rejected before the permission check.
        /// The DeleteRoleEvent follows only a delete that did not throw.
        /// </summary>
        public void Delete(IIdentityOperationContext context, IRole role) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;

            if (role.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.TransientRoleDeleteFailed);
            }

            ValidatePermissions(convertedContext);
            ValidateRoleDelete(convertedContext, typedRole);
            ExecuteDelete(convertedContext, typedRole);
            DomainEvents.Raise(new DeleteRoleEvent(convertedContext, typedRole));
        }

        /// <summary>
        /// A local role that still has direct users cannot be deleted, while a directory role may
        /// have users because ExecuteDelete detaches them. Any link to a parent or child role
        /// blocks deletion for both kinds.
        /// </summary>
        protected virtual void ValidateRoleDelete(TContext context, TRole role) {
            if (role.Directory == null && role.DirectUsers.Any()) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToDeleteActiveRoleUsers);
            }

            if (role.ParentRoles.Any() || role.ChildRoles.Any()) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToDeleteActiveRoleRoles);
            }
        }

        /// <summary>
        /// For a directory role, each direct user gets a fresh access stamp and is saved before the
        /// role's user list is cleared and the role is deleted. A local role reaches this point
        /// with no direct users.
        /// </summary>
        protected virtual void ExecuteDelete(TContext context, TRole role) {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>())) {
                try {
                    if (role.Directory != null) {
                        foreach (IUser user in role.DirectUsers) {
		                    user.Info.UpdateAccessStamp();
                            
                            scope.Repository.Save(user);
                        }

                        role.DirectUsers.Clear();
                    }

                    scope.Repository.Delete(role);
                } catch (Exception ex) {
                    Log.Error("Error deleting role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.DeleteRoleFailedSeeLog, ex);
                }
            }
        }

        #endregion

        #region Child Roles

        /// <summary>
        /// Replaces the whole child-role set. An empty list removes all children. Ids that match no
        /// stored role are dropped silently, because only roles found by the query are assigned.
        /// Empty Ids and the role's own Id are rejected before any lookup.
        /// </summary>
        public void SetChildRoles(IIdentityOperationContext context, IRole role, IEnumerable<Guid> childRoleIds) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            if (childRoleIds == null) {
                throw new ArgumentNullException("childRoleIds");
            }
            if (childRoleIds.Any(x => x == Guid.Empty)) {
                throw new ArgumentException(BeltaTor_Resources.RolesCollectionInvalidValues, "childRoleIds");
            }
            if (childRoleIds.Any(x => x == role.Id)) {
                throw new ArgumentException(BeltaTor_Resources.SelfCannotBeParent, "childRoleIds");
            }

            var typedRole = convertedRole;


            using (var scope = new DataScope(RepoSource.Inherit<TRole>())) {
                // The child roles are loaded in the same inherited scope in which they are later
                // assigned and the users are stamped.
                var childRoles = scope.Repository.Linq<TRole>().Where(x => childRoleIds.Contains(x.Id)).ToList();
                ValidatePermissions(convertedContext);
                // Only the proposed children are passed here, with empty sequences for the last
                // two arguments. A false result refuses the change before anything is modified.
                if (!RemoveRoleValidation.AbleToRemoveSubRoles(context, typedRole, childRoles.AsEnumerable(), Enumerable.Empty<TRole>(), Enumerable.Empty<TRole>())) {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
                }

                ExecuteSetChildRoles(convertedContext, typedRole, childRoles);
                // Changing the child roles can change what the role's users are granted, so their
                // access stamps are refreshed and saved after the set is replaced.
                ExecuteUpdateUserStamps(convertedContext, typedRole);
                DomainEvents.Raise(new SetRoleChildrenEvent(convertedContext, typedRole, childRoles));
            }
        }

        /// <summary>
        /// This clears the collection and adds the new roles rather than merging, so children that
        /// are absent from newRoles are dropped.
        /// </summary>
        protected virtual void ExecuteSetChildRoles(TContext context, TRole role, IEnumerable<TRole> newRoles) {
            role.ChildRoles.Clear();
            role.ChildRoles.AddRange(newRoles);
        }

        #endregion Child Roles

        #region Permissions

        /// <summary>
        /// Replaces the role's whole permission set with the given identifiers, refreshes its
        /// users' access stamps and raises SetRolePermissionsEvent.
        /// </summary>
        public void SetPermissions(IIdentityOperationContext context, IRole role, IEnumerable<string> permissionIdentifiers) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;


            // The identifiers are copied to a list once, so the checks, the removal validation,
            // the assignment and the event all see the same values even if the caller's sequence
            // is lazy. Null stays null so that the check below can report it.
            permissionIdentifiers = permissionIdentifiers != null ? permissionIdentifiers.ToList() : null;
            if (permissionIdentifiers == null) {
                throw new ArgumentNullException("permissionIdentifiers");
            }
            if (permissionIdentifiers.Any(string.IsNullOrEmpty)) {
                throw new ArgumentException(BeltaTor_Resources.InvalidIDListValues, "permissionIdentifiers");
            }

            ValidatePermissions(convertedContext);
            // The role is passed both as the subject and as a one-item sequence, together with the
            // proposed identifiers. A true result refuses the change before the existing
            // permissions are cleared.
            if (RemoveRoleValidation.WillRemoveAdministerUsersFromRole(convertedContext, role, role.ToEnumerable(),
                    permissionIdentifiers)) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
            }

            ExecuteSetPermissions(convertedContext, typedRole, permissionIdentifiers);
            ExecuteUpdateUserStamps(convertedContext, typedRole);
            DomainEvents.Raise(new SetRolePermissionsEvent(convertedContext, typedRole, permissionIdentifiers));
        }

        /// <summary>
        /// All current permissions are removed before the new ones are added, so a permission that
        /// is absent from the list is revoked.
        /// </summary>
        protected virtual void ExecuteSetPermissions(TContext context, TRole role, IEnumerable<string> permissionIdentifiers) {
            role.ClearPermissions();

            foreach (var perm in permissionIdentifiers) {
                ((IRole)role).AddPermission(perm);
            }
        }

        /// <summary>
        /// Every user returned by GetEffectiveUsers gets a new access stamp, a debug entry on the
        /// ClaimMismatchLogger logger, and a save. A failure on any user is logged and rethrown as
        /// a modify failure.
        /// </summary>
        protected virtual void ExecuteUpdateUserStamps(TContext context, TRole role) {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>())) {
                try {
                    foreach (IUser user in role.GetEffectiveUsers<IUser>()) {
                        user.Info.UpdateAccessStamp();
						LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
	                        "Role {0} change updating access stamp for {1}: {2}", 
							role.DirectoryQualifiedName(), 
							user.DisplayName, 
							user.Info.AccessStamp);
                        
						scope.Repository.Save(user);
                    }
                } catch (Exception ex) {
                    Log.Error("Error updating users of role change.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.ModifyRoleFailedSeeLog, ex);
                }
            }
        }

        #endregion Permissions

        #region Users

        /// <summary>
        /// Adds one direct user to a local role. Both entities must already be saved. If the user
        /// already holds the role directly, the call returns at once, with no permission check, no
        /// save and no event.
        /// </summary>
        public void AddUser(IIdentityOperationContext context, IRole role, IUser user) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;

            var convertedUser = user.Convert<TUser>();
            if (convertedUser == null) {
                throw new ArgumentNullException("user");
            }

            var typedUser = convertedUser;


            if (role.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUserToUnsavedRole);
            }

            if (user.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUnsavedUserToRole);
            }

            if (user.DirectRoles.Contains(role)) {
                return;
            }

            ValidatePermissions(convertedContext);
            ValidateAddUser(convertedContext, typedRole, typedUser);
            ExecuteAddUser(convertedContext, typedRole, typedUser);
            DomainEvents.Raise(new RoleAddUserEvent(convertedContext, typedRole, user));
        }

        /// <summary>
        /// Directory roles are refused because they get their membership from the directory rather
        /// than from direct assignment.
        /// </summary>
        protected virtual void ValidateAddUser(TContext context, TRole role, TUser user) {
            if (role.Directory != null) {
                throw new IdentityOperationException(BeltaTor_Resources.CannotAddUserToDirectoryRole);
            }
        }

        /// <summary>
        /// AddIfNotContains keeps the user's role list free of duplicates when this is reached
        /// through SetDirectUsers. The access stamp is refreshed before the save so that the stored
        /// user reflects the membership change.
        /// </summary>
        protected virtual void ExecuteAddUser(TContext context, TRole role, TUser user) {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>())) {
                try {
                    user.DirectRoles.AddIfNotContains(role);
		            user.Info.UpdateAccessStamp();
                    LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
                        "Role {0} direct add of user updating access stamp for {1}: {2}", 
						role.DirectoryQualifiedName(), 
						user.DisplayName, 
						user.Info.AccessStamp);
                    
					scope.Repository.Save(user);
                } catch (Exception ex) {
                    Log.Error("Error saving adding user to role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.AddUserToRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Mirrors AddUser: it needs saved entities and returns silently when the user does not
        /// hold the role directly, skipping the checks and the event.
        /// </summary>
        public void RemoveUser(IIdentityOperationContext context, IRole role, IUser user) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;

            var convertedUser = user.Convert<TUser>();
            if (convertedUser == null) {
                throw new ArgumentNullException("user");
            }

            var typedUser = convertedUser;


            if (role.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUserFromUnsavedRole);
            }

            if (user.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUnsavedUserFromRole);
            }

            if (!user.DirectRoles.Contains(role)) {
                return;
            }

            ValidatePermissions(convertedContext);
            ValidateRemoveUser(convertedContext, typedRole, typedUser);
            ExecuteRemoveUser(convertedContext, typedRole, typedUser);
            DomainEvents.Raise(new RoleRemoveUserEvent(convertedContext, typedRole, user));
        }

        /// <summary>
        /// Builds the user's local direct roles without the one being removed and asks the
        /// validation whether that set still leaves the user able to administer users. For example,
        /// a user with local roles A and B who is losing A is checked against [B] alone.
        /// </summary>
        protected virtual void ValidateRemoveUser(TContext context, TRole role, TUser user) {
            if (role.Directory != null) {
                throw new IdentityOperationException(BeltaTor_Resources.CannotRemoveUserFromDirectoryRole);
            }

            var remainingRoles = user.DirectRoles.Where(x => x.Directory == null).ToList();
            remainingRoles.Remove(role);

            if (RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser(context, user, remainingRoles)) {
                throw new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToRemovePermissionsFromAdmin, user.UserName, role.Name));
            }
        }

        /// <summary>
        /// The role is removed from the user's side of the relation, and the user is stamped and
        /// saved inside the inherited user scope.
        /// </summary>
        protected virtual void ExecuteRemoveUser(TContext context, TRole role, TUser user) {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>())) {
                try {
                    user.DirectRoles.Remove(role);
		            user.Info.UpdateAccessStamp();
                    LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
                        "Role {0} direct remove of user updating access stamp for {1}: {2}", 
						role.DirectoryQualifiedName(), 
						user.DisplayName, 
						user.Info.AccessStamp);
                    
					scope.Repository.Save(user);
                } catch (Exception ex) {
                    Log.Error("Error saving adding user to role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.AddUserToRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Makes the role's direct users match the given collection. It computes which current
        /// users are missing from the list and must be removed, and which listed users are new and
        /// must be added. All of them are validated before any change is made.
        /// </summary>
        public void SetDirectUsers(IIdentityOperationContext context, IRole role, IEnumerable<IUser> users) {
            var convertedContext = context.Convert<TContext>();
            var convertedRole = role.Convert<TRole>();
            if (convertedRole == null) {
                throw new ArgumentNullException("role");
            }

            var typedRole = convertedRole;


            // The users are copied to a list so that the later Id projections enumerate a fixed
            // snapshot.
            users = users != null ? users.ToList() : null;

            if (users == null) {
                throw new ArgumentNullException("users");
            }
            if (role.Id == Guid.Empty) {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUserFromUnsavedRole);
            }

            if (users.Any(x => x == null)) {
                throw new ArgumentException(BeltaTor_Resources.UsersCollectionNotNull, "users");
            }

            var userIds = users.Select(a => a.Id);
            // Both lists are built with ToList before execution starts, so removals made during
            // ExecuteSetDirectUsers cannot change which users are added. For example, with current
            // users {1,2} and requested users {2,3}, the code removes 1 and adds 3.
            var removeUsers =
                typedRole.DirectUsers.Where(a => !userIds.Contains(a.Id)).Select(EntityExtensions.Convert<TUser>).ToList();

            var existingUserIds = typedRole.DirectUsers.Select(a => a.Id);

            var addUsers =
                users.Where(u => !existingUserIds.Contains(u.Id)).Select(EntityExtensions.Convert<TUser>).ToList();

            ValidatePermissions(convertedContext);
            ValidateSetDirectUsers(convertedContext, typedRole, removeUsers, addUsers);
            ExecuteSetDirectUsers(convertedContext, typedRole, removeUsers, addUsers);
        }

        /// <summary>
        /// Removals run before additions. Each change raises its own per-user event rather than one
        /// event for the whole set.
        /// </summary>
        protected virtual void ExecuteSetDirectUsers(TContext context, TRole tRole, IEnumerable<TUser> removeUsers, IEnumerable<TUser> addUsers) {
            foreach (var user in removeUsers) {
                ExecuteRemoveUser(context, tRole, user);
                DomainEvents.Raise(new RoleRemoveUserEvent(context, tRole, user));
            }

            foreach (var user in addUsers) {
                ExecuteAddUser(context, tRole, user);
                DomainEvents.Raise(new RoleAddUserEvent(context, tRole, user));
            }
        }

        /// <summary>
        /// Each failure is wrapped with the user and role names and collected rather than thrown at
        /// once, so the caller sees every problem together in one AggregateException and nothing is
        /// executed when any user fails validation.
        /// </summary>
        protected void ValidateSetDirectUsers(TContext context, TRole tRole, IEnumerable<TUser> removeUsers, IEnumerable<TUser> addUsers) {
            var errors = new List<Exception>();

            foreach (var user in removeUsers) {
                try {
                    if (user.Id == Guid.Empty) {
                        throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUnsavedUserFromRole);
                    }

                    ValidateRemoveUser(context, tRole, user);
                } catch (Exception ex) {
                    var identityEx = new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToRemoveUserFromRole, user.DirectoryQualifiedName(), tRole.DirectoryQualifiedName()), ex);
                    errors.Add(identityEx);
                }
            }

            foreach (var user in addUsers) {
                try {
                    if (user.Id == Guid.Empty) {
                        throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUnsavedUserToRole);
                    }

                    ValidateAddUser(context, tRole, user);
                } catch (Exception ex) {
                    var identityEx = new IdentityOperationException(string.Format(BeltaTor_Resources.UnableToAddUserToRole, user.DirectoryQualifiedName(), tRole.DirectoryQualifiedName()), ex);
                    errors.Add(identityEx);
                }
            }

            // The aggregate is thrown only when at least one user failed, and it holds one inner
            // exception for each failing user.
            if (errors.Any()) {
                throw new AggregateException(string.Format(BeltaTor_Resources.UnableToUpdateRoleMembership, tRole.DirectoryQualifiedName()), errors);
            }
        }

        #endregion Users
    }
}
