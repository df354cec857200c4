using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Events.Role;
using BeltaTor.Localization;
using BeltaTor.Model;
using Pleasant.Logging;
using IPrincipalExtensions = Pleasant.Extensions.IPrincipalExtensions;

namespace BeltaTor
{
    /// <summary>
    /// Default role manager implementation.
    /// </summary>
    /// <typeparam name="TRole">The concrete role object type.</typeparam>
    /// <typeparam name="TUser">The concrete claims user type.</typeparam>
    public partial class RoleManager<TRole, TUser> : IRoleManager
        where TRole : class, IRole
        where TUser : class, IUser
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Saves a role, creating it if it needs to be created, or updating it if it needs to be updated.
        /// </summary>
        /// <param name="role">The role to save.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="role"/> is <c>null</c>.</exception>
        public void Save(IRole role)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }

            // Convert to the specific object.
            TRole tRole = EntityConverter.Convert<TRole>(role);

            // Validate any current user has permissions to perform this request
            ValidatePermissions();

            // Perform domain validation of the request
            ValidateRole(tRole);

            // Process the request
            ExecuteSave(tRole);

            // Trigger domain event letting others know of the action
            DomainEvents.Raise(new SaveRoleEvent(ClaimsPrincipal.Current, tRole));
        }

        /// <summary>
        /// Validates the current request has the appropriate permissions to perform the request.
        /// </summary>
        /// <exception cref="BeltaTor.IdentityAuthorizationException">When permissions are invalid.</exception>
        protected virtual void ValidatePermissions()
        {
            ClaimsPrincipal principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                // Return a permission denied error message
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedModifyRole);
            }
        }

        /// <summary>
        /// Validates a specified role object is able to be saved.
        /// </summary>
        /// <param name="role">The role object that is going to be saved.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When <paramref name="role"/> is unable to be saved.</exception>
        protected virtual void ValidateRole(TRole role)
        {
            using (DataScope dataScope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                // Get the original item as well (if this is not a new item)
                IRole original = null;
                if (role.Id != Guid.Empty)
                {
                    // The original is loaded through a fresh repository source rather than the
                    // inherited one, so the comparison is made against the stored values instead
                    // of the in-memory role that carries the pending edits.
                    using (DataScope scope = new DataScope(RepoSource.New<TRole>()))
                    {
                        original = (IRole)scope.Repository.Single<TRole>(role.Id);
                    }

                    // Validations for roles created from directories
                    Guid? roleDirectoryId = role.Directory != null ? role.Directory.Id : (Guid?)null;
                    // Assumes a role with a non-empty Id already exists in storage; the original
                    // is dereferenced here without a null check.
                    Guid? originalDirectoryId = original.Directory != null ? original.Directory.Id : (Guid?)null;
                    // A role's directory is fixed at creation: moving a role into a directory, out
                    // of one, or to a different one is rejected.
                    if (roleDirectoryId != originalDirectoryId)
                    {
                        // Not allowed to change the directory of a role after it's created.
                        throw new IdentityOperationException(BeltaTor_Resources.RolesMayNotHaveDirectory);
                    }
                    // Directory roles keep the name the directory gave them; the comparison is
                    // case-sensitive, so even a change of letter case counts as a rename.
                    if ((original.Directory != null) &&
                        (!string.Equals(role.Name, original.Name, StringComparison.InvariantCulture)))
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.DirectoryRolesCannotBeRenamed);
                    }
                }

                // Can't create new roles from directory entries
                else if (role.Directory != null)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.RolesCannotBeCreatedFromDirectoryEntries);
                }

                // Can't have a blank name
                if (string.IsNullOrEmpty(role.Name))
                {
                    throw new IdentityValidationException("Name", BeltaTor_Resources.NameCannotBeBlank);
                }

                // Need to make sure the name is unique, if it isn't in a directory
                TRole nameCheck = dataScope.Repository.Linq<TRole>().
                    SingleOrDefault(x => (x.Name.ToLowerInvariant() == role.Name.ToLowerInvariant()) &&
                                         (x.Directory == null) && (x.Id != role.Id));
                // SingleOrDefault throws if storage already holds more than one match, so
                // duplicates that already exist surface as an exception instead of this validation
                // message.
                if (nameCheck != null)
                {
                    throw new IdentityValidationException("Name", BeltaTor_Resources.DuplicateRole);
                }
            }
        }

        /// <summary>
        /// Executes the save operation.
        /// </summary>
        /// <param name="role">The role to save.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When <paramref name="role"/> is unable to be saved.</exception>
        protected virtual void ExecuteSave(TRole role)
        {
            // Save the role
            using (DataScope scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                try
                {
                    // Any exception from storage is logged in full and rethrown with a message
                    // safe for display, keeping the original as the inner exception.
                    scope.Repository.Save(role);
                }

                    // Trap any data exceptions, log them, and display a friendly error for the end user.
                catch (Exception ex)
                {
                    Log.Error("Error saving role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.SaveRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Deletes a role, removing it from any systems.
        /// </summary>
        /// <param name="role">The role to delete.</param>
        public void Delete(IRole role)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }
            // A role that was never saved has nothing to delete.
            if (role.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.TransientRoleDeleteFailed);
            }

            // Convert to the specific object.
            TRole tRole = EntityConverter.Convert<TRole>(role);

            // Validate any current user has permissions to perform this request
            ValidatePermissions();

            // Perform domain validation of the request
            ValidateRoleDelete(tRole);

            // Process the request
            ExecuteDelete(tRole);

            // Trigger domain event letting others know of the action
            DomainEvents.Raise(new DeleteRoleEvent(ClaimsPrincipal.Current, tRole));
        }

        /// <summary>
        /// Validates if a role can be deleted.
        /// </summary>
        /// <param name="role">The role that the user is trying to delete.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When <paramref name="role"/> cannot be deleted.</exception>
        protected virtual void ValidateRoleDelete(TRole role)
        {
            // If this is a local role (not a directory-managed role),
            // don't allow roles to be deleted if there are users involved in them.
            if ((role.Directory == null) && role.DirectUsers.Any())
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToDeleteActiveRoleUsers);
            }

            // None of the roles can have either parent or child roles
            if (role.ParentRoles.Any() || role.ChildRoles.Any())
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToDeleteActiveRoleRoles);
            }
        }

        /// <summary>
        /// Executes a role delete.
        /// </summary>
        /// <param name="role">The role to delete.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When <paramref name="role"/> is unable to be deleted.</exception>
        protected virtual void ExecuteDelete(TRole role)
        {
            using (DataScope scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    // Update all of the users if this is a directory-managed role
                    if (role.Directory != null)
                    {
                        // Update the access stamp for all users that are affected by the role change
                        role.DirectUsers.ForEach(user =>
                        {
                            user.Info.UpdateAccessStamp();
                            scope.Repository.Save(user);
                        });

                        // Remove all of the users since the role is being deleted
                        role.DirectUsers.Clear();
                    }

                    // Set the delete
                    scope.Repository.Delete(role);
                }

                    // Trap any data exceptions, log them, and display a friendly error for the end user.
                catch (Exception ex)
                {
                    Log.Error("Error deleting role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.DeleteRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Explicitly sets the child roles for a role, expanding effective rights as needed.
        /// </summary>
        /// <param name="role">The role to manipulate.</param>
        /// <param name="childRoleIds">A collection of child role IDs to add to the role.</param>
        /// <exception cref="System.ArgumentNullException">When either <paramref name="role"/> or <paramref name="childRoleIds"/> are <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">When <paramref name="childRoleIds"/> contains an empty ID, or the collection includes the base role ID used to retrieve other known role IDs.</exception>
        /// <exception cref="BeltaTor.IdentityAuthorizationException">When an auth exception occurs.</exception>
        public void SetChildRoles(IRole role, IEnumerable<Guid> childRoleIds)
        {
            // General validation
            if (role == null) { throw new ArgumentNullException("role"); }
            if (childRoleIds == null) { throw new ArgumentNullException("childRoleIds"); }
            TRole tRole = EntityConverter.Convert<TRole>(role);
            // An empty Id could never match a stored role and is rejected outright.
            if (childRoleIds.Any(x => x == Guid.Empty))
            {
                throw new ArgumentException(BeltaTor_Resources.RolesCollectionInvalidValues, "childRoleIds");
            }
            // This only stops a role from naming itself; deeper cycles are left to
            // ValidateNewRoles.
            if (childRoleIds.Any(x => x == role.Id))
            {
                throw new ArgumentException(BeltaTor_Resources.SelfCannotBeParent, "childRoleIds");
            }

            // Figure out which roles are being kept from the original list.
            List<TRole> childRoles;
            // Validation, the change, the stamp update and the event all run inside the same scope
            // that loaded the child roles.
            using (DataScope scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                // Ids that match no stored role are silently dropped from the list, so the new
                // child set can be smaller than the list of Ids passed in.
                childRoles = scope.Repository.Linq<TRole>().
                    Where(x => childRoleIds.Contains(x.Id)).
                    ToList();

                // Process
                ValidatePermissions();
                ValidateNewRoles(tRole, childRoles);
                ExecuteSetChildRoles(tRole, childRoles);
                // Stamps are refreshed after the child set changes, so the users affected are
                // resolved against the new hierarchy.
                ExecuteUpdateUserStamps(tRole);
                DomainEvents.Raise(new SetRoleChildrenEvent(ClaimsPrincipal.Current, tRole, childRoles));
            }
        }

        // Used to update child roles
        private static IEnumerable<TRole> SelectRolesExceptChildrenOf(
            IEnumerable<TRole> source, IEnumerable<TRole> used, TRole exclude)
        {
            // Start with the original collection
            return source.

                // We want to return the current children of the source, if they
                // intersect with the existing collection (not a union, as we may
                // have removed a child role above it in the hierarchy).
                Concat(source.Except(exclude.ToEnumerable()).SelectMany(t =>
                    SelectRolesExceptChildrenOf(
                        t.ChildRoles.Cast<TRole>().Except(used),
                        used.Concat(new[] { t }), exclude)));
        }

        /// <summary>
        /// Executes the role's child role set operation.
        /// </summary>
        /// <param name="role">The role to set the child roles for.</param>
        /// <param name="newRoles">The new list of child roles that the role should have.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When an operation exception occurs.</exception>
        protected virtual void ExecuteSetChildRoles(TRole role, IEnumerable<TRole> newRoles)
        {
            // Clear the old child roles, and set the new ones
            role.ChildRoles.Clear();
            role.ChildRoles.AddRange(newRoles);
        }

        /// <summary>
        /// A role may not take one of its ancestors as a child, and the change may not take user
        /// administration from the acting user.
        /// </summary>
        protected virtual void ValidateNewRoles(TRole role, IEnumerable<TRole> childRoles)
        {
            if (((IRole)role).SelectManyRecursiveCyclic(x => x.ParentRoles).Any(x => childRoles.Contains(x)))
            {
                throw new IdentityOperationException(BeltaTor_Resources.SelfCannotBeParent);
            }
            if (WillRemoveAdministerUsersFromActiveUser(role, childRoles, role.GetDirectPermissions().Select(x => x.Identifier)))
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
            }
        }

        /// <summary>
        /// The new permissions may not take user administration from the acting user.
        /// </summary>
        protected virtual void ValidateNewPermissions(TRole role, IEnumerable<string> permissionIdentifiers)
        {
            if (WillRemoveAdministerUsersFromActiveUser(role, role.ChildRoles, permissionIdentifiers))
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
            }
        }

        /// <summary>
        /// True when the acting user administers users now and would not once the role had these
        /// children and permissions.
        /// </summary>
        private static bool WillRemoveAdministerUsersFromActiveUser(TRole role, IEnumerable<IRole> childRoles, IEnumerable<string> permissionIdentifiers)
        {
            var administerUsers = new AdministerUsersPermission();
            var principal = ClaimsPrincipal.Current;
            var userId = principal == null ? null : principal.GetUserId();
            if (userId == null || !principal.HasPermission(administerUsers))
            {
                return false;
            }
            using (DataScope scope = new DataScope(RepoSource.Inherit<TRole>()))
            {
                var user = scope.Repository.SingleOrDefault<IUser>(userId.Value);
                return user != null && !user.DirectRoles
                    .SelectManyRecursiveCyclic(x => x.Equals(role) ? childRoles : x.ChildRoles)
                    .Any(x => x.Equals(role) ? permissionIdentifiers.Contains(administerUsers.Identifier) : x.HasPermission(administerUsers));
            }
        }

        /// <summary>
        /// Explicitly sets the permissions for a role, expanding effective rights as needed.
        /// </summary>
        /// <param name="role">The role to manipulate.</param>
        /// <param name="permissionIdentifiers">A collection of permission identifier strings to add to the role.</param>
        public void SetPermissions(IRole role, IEnumerable<string> permissionIdentifiers)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }
            if (permissionIdentifiers == null) { throw new ArgumentNullException("permissionIdentifiers"); }
            // The identifiers are materialised once, so validation, the change and the event all
            // see the same sequence even if the caller passed a lazy query.
            permissionIdentifiers = permissionIdentifiers.ToList();
            // An empty or null identifier rejects the whole call before anything changes.
            if (permissionIdentifiers.Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException(BeltaTor_Resources.InvalidIDListValues, "permissionIdentifiers");
            }
            TRole tRole = EntityConverter.Convert<TRole>(role);

            // Process
            ValidatePermissions();
            ValidateNewPermissions(tRole, permissionIdentifiers);
            ExecuteSetPermissions(tRole, permissionIdentifiers);
            ExecuteUpdateUserStamps(tRole);
            DomainEvents.Raise(new SetRolePermissionsEvent(ClaimsPrincipal.Current, tRole, permissionIdentifiers));
        }

        /// <summary>
        /// Executes a specified permission set operation.
        /// </summary>
        /// <param name="role">The concrete role to add the permissions to.</param>
        /// <param name="permissionIdentifiers">A collection of permission identifier strings to add to the role.</param>
        protected virtual void ExecuteSetPermissions(TRole role, IEnumerable<string> permissionIdentifiers)
        {
            // Clear existing permissions, and add the new ones.
            role.ClearPermissions();
            foreach (string p in permissionIdentifiers)
            {
                role.AddPermission(p);
            }
        }

        /// <summary>
        /// Updates the access stamp of all users that are effected by a role change.
        /// </summary>
        /// <param name="role">The role that was changed.</param>
        protected virtual void ExecuteUpdateUserStamps(TRole role)
        {
            // Update all of the users associated with the role.
            using (DataScope scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    // Get all of the effected users
                    IEnumerable<IUser> effectedUsers = role.GetEffectiveUsers<IUser>();

                    // Update the access stamps on each
                    foreach (IUser user in effectedUsers)
                    {
                        user.Info.UpdateAccessStamp();
                        LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
                            "Role {0} change updating access stamp for {1}: {2}",
                            role.DirectoryQualifiedName(),
                            user.DisplayName,
                            user.Info.AccessStamp);
                        scope.Repository.Save(user);
                    }
                }

                    // Trap any data exceptions, log them, and display a friendly error for the end user.
                catch (Exception ex)
                {
                    Log.Error("Error updating users of role change.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.ModifyRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Adds a user to a role, has no effect if the role already contains the user.
        /// </summary>
        /// <param name="role">The role to add the user to.</param>
        /// <param name="user">The user to add to the role.</param>
        /// <exception cref="System.ArgumentNullException">When either <paramref name="role"/> or <paramref name="user"/> are <c>null</c>.</exception>
        /// <exception cref="BeltaTor.IdentityAuthorizationException">When an auth exception occurs.</exception>
        public void AddUser(IRole role, IUser user)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }
            if (user == null) { throw new ArgumentNullException("user"); }
            if (role.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUserToUnsavedRole);
            }
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUnsavedUserToRole);
            }
            TUser tUser = EntityConverter.Convert<TUser>(user);
            TRole tRole = EntityConverter.Convert<TRole>(role);

            // If the user is already a member, just no-op.
            if (user.DirectRoles.Contains(role)) { return; }

            // Execute
            ValidatePermissions();
            ValidateAddUser(tRole, tUser);
            ExecuteAddUser(tRole, tUser);
            DomainEvents.Raise(new RoleAddUserEvent(ClaimsPrincipal.Current, tRole, user));
        }

        /// <summary>
        /// Validates the add user operation.
        /// </summary>
        /// <param name="role">The concrete role getting the user added.</param>
        /// <param name="user">The concrete user getting added.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When the add user operation is not valid.</exception>
        protected virtual void ValidateAddUser(TRole role, TUser user)
        {
            // Membership of directory roles comes from the directory and cannot be edited by hand.
            if (role.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CannotAddUserToDirectoryRole);
            }
        }

        /// <summary>
        /// Executes the add user operation.
        /// </summary>
        /// <param name="role">The concrete role getting the user added.</param>
        /// <param name="user">The concrete user getting added.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When the add user operation fails.</exception>
        protected virtual void ExecuteAddUser(TRole role, TUser user)
        {
            // Save the object
            using (DataScope scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    // The membership is kept on the user side, and saving the user persists it;
                    // the stamp update makes existing sessions pick up the new rights.
                    user.DirectRoles.AddIfNotContains(role);
                    user.Info.UpdateAccessStamp();
                    LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
                        "Role {0} direct add of user updating access stamp for {1}: {2}",
                        role.DirectoryQualifiedName(), user.DisplayName, user.Info.AccessStamp);
                    scope.Repository.Save(user);
                }

                    // Trap any data exceptions, log them, and display a friendly error for the end user.
                catch (Exception ex)
                {
                    Log.Error("Error saving adding user to role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.AddUserToRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Removes a user from a role, has no effect if the role does not contain the user.
        /// </summary>
        /// <param name="role">The role to remove the user from.</param>
        /// <param name="user">The user to remove from the role.</param>
        /// <exception cref="System.ArgumentNullException">When either <paramref name="role"/> or <paramref name="user"/> are <c>null</c>.</exception>
        /// <exception cref="BeltaTor.IdentityAuthorizationException">When an auth exception occurs.</exception>
        public void RemoveUser(IRole role, IUser user)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }
            if (user == null) { throw new ArgumentNullException("user"); }
            if (role.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUserFromUnsavedRole);
            }
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUnsavedUserFromRole);
            }
            TUser tUser = EntityConverter.Convert<TUser>(user);
            TRole tRole = EntityConverter.Convert<TRole>(role);

            // If the user is not a member, just no-op.
            if (!user.DirectRoles.Contains(role)) { return; }

            // Execute
            ValidatePermissions();
            ValidateRemoveUser(tRole, tUser);
            ExecuteRemoveUser(tRole, tUser);
            DomainEvents.Raise(new RoleRemoveUserEvent(ClaimsPrincipal.Current, tRole, user));
        }

        /// <summary>
        /// Validates the remove user operation
        /// </summary>
        /// <param name="role">The concrete role getting the user removed from.</param>
        /// <param name="user">The concrete user getting removed.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When the remove operation is not valid.</exception>
        protected virtual void ValidateRemoveUser(TRole role, TUser user)
        {
            if (role.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CannotRemoveUserFromDirectoryRole);
            }

            // Make sure that removing this user from this role doesn't cause the user to lose their administration permissions
            // while they're logged on.
            var afterRolesRemoved = user.DirectRoles.Where(x => x.Directory == null).ToList();
            // Remove the target role from the copy, not from the user, so the check sees the
            // membership as it would be after the change while the entity itself stays untouched
            // until the execute step.
            afterRolesRemoved.Remove(role);
            // Blocks a removal that would strip the administer-users permission from the user this
            // call concerns; for example, a user whose only local admin-granting role is this one
            // cannot be taken out of it.
            if (UserManager<TUser, IUserPolicy>.NewRolesWillRemoveAdministerUsersFromActiveUser(user, afterRolesRemoved))
            {
                throw new IdentityOperationException(string.Format(
                    BeltaTor_Resources.UnableToRemovePermissionsFromAdmin,
                    user.UserName, role.Name));
            }
        }

        /// <summary>
        /// Executes the remove user operation.
        /// </summary>
        /// <param name="role">The concrete role getting the user removed from.</param>
        /// <param name="user">The concrete user getting removed.</param>
        /// <exception cref="BeltaTor.IdentityOperationException">When remove operation fails.</exception>
        protected virtual void ExecuteRemoveUser(TRole role, TUser user)
        {
            // Save the object
            using (DataScope scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    // The access stamp changes along with the membership so that the removed
                    // rights are dropped from the user's current claims.
                    user.DirectRoles.Remove(role);
                    user.Info.UpdateAccessStamp();
                    LogManager.GetLogger("ClaimMismatchLogger").DebugFormat(
                        "Role {0} direct remove of user updating access stamp for {1}: {2}",
                        role.DirectoryQualifiedName(), user.DisplayName, user.Info.AccessStamp);
                    scope.Repository.Save(user);
                }

                    // Trap any data exceptions, log them, and display a friendly error for the end user.
                catch (Exception ex)
                {
                    // This shares the message and resource used for adding a user, so log entries
                    // for failed removals read the same as failed adds.
                    Log.Error("Error saving adding user to role.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.AddUserToRoleFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Explicitly sets the direct user assignment for roles, expanding effective rights as needed.
        /// </summary>
        /// <param name="role">The role to manipulate.</param>
        /// <param name="users">The collection of users that will be direct members of this role.</param>
        /// <exception cref="System.ArgumentNullException">When either <paramref name="role"/> or <paramref name="users"/> are <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">When <paramref name="users"/> contains a null value.</exception>
        /// <exception cref="BeltaTor.IdentityAuthorizationException">When an auth exception occurs.</exception>
        public void SetDirectUsers(IRole role, IEnumerable<IUser> users)
        {
            // Argument validation
            if (role == null) { throw new ArgumentNullException("role"); }
            if (users == null) { throw new ArgumentNullException("users"); }
            if (role.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUserFromUnsavedRole);
            }
            // The list is materialised once so that the null check and both difference
            // computations walk the same items.
            users = users.ToList();
            if (users.Any(x => x == null))
            {
                throw new ArgumentException(BeltaTor_Resources.UsersCollectionNotNull, "users");
            }
            TRole tRole = EntityConverter.Convert<TRole>(role);
            IEnumerable<Guid> userIds = users.Select(a => a.Id);
            // Users currently in the role but absent from the new list are removed; matching is by
            // Id, so passing a different instance of the same user counts as unchanged.
            List<TUser> removeUsers = tRole.DirectUsers.
                Where(a => !userIds.Contains(a.Id)).
                Select(EntityConverter.Convert<TUser>).ToList();
            IEnumerable<Guid> existingUserIds = tRole.DirectUsers.Select(a => a.Id);
            // Only users not already direct members are added; a duplicate in the input would be
            // added twice, but AddIfNotContains keeps it harmless.
            List<TUser> addUsers = users.
                Where(u => !existingUserIds.Contains(u.Id)).
                Select(EntityConverter.Convert<TUser>).ToList();

            // Process
            ValidatePermissions();
            // All removals and additions are validated before any is carried out, so a failure in
            // validation leaves membership unchanged; a failure during execution can still leave
            // it partly applied.
            ValidateSetDirectUsers(tRole, removeUsers, addUsers);
            ExecuteSetDirectUsers(tRole, removeUsers, addUsers);
        }

        /// <summary>
        /// Executes a direct user assignment modification.
        /// </summary>
        /// <param name="tRole">The role that is getting changed.</param>
        /// <param name="removeUsers">A collection of concrete user objects that are getting removed.</param>
        /// <param name="addUsers">A collection of concrete user objects that are getting added.</param>
        protected virtual void ExecuteSetDirectUsers(TRole tRole, IEnumerable<TUser> removeUsers, IEnumerable<TUser> addUsers)
        {
            // Remove all users that we need to remove
            foreach (TUser fromUser in removeUsers)
            {
                ExecuteRemoveUser(tRole, fromUser);
                DomainEvents.Raise(new RoleRemoveUserEvent(ClaimsPrincipal.Current, tRole, fromUser));
            }

            // Add all users that we need to add
            foreach (TUser toUser in addUsers)
            {
                ExecuteAddUser(tRole, toUser);
                DomainEvents.Raise(new RoleAddUserEvent(ClaimsPrincipal.Current, tRole, toUser));
            }
        }

        /// <summary>
        /// Validates a direct user assignment modification.
        /// </summary>
        /// <param name="tRole">The role that is getting changed.</param>
        /// <param name="removeUsers">A collection of concrete user objects that are getting removed.</param>
        /// <param name="addUsers">A collection of concrete user objects that are getting added.</param>
        /// <exception cref="System.AggregateException">When validation for the operation fails.</exception>
        protected void ValidateSetDirectUsers(TRole tRole, IEnumerable<TUser> removeUsers, IEnumerable<TUser> addUsers)
        {
            // Failures are collected instead of thrown at the first one, so the caller sees every
            // user that cannot be moved in a single AggregateException.
            List<Exception> exceptions = new List<Exception>();

            // Validate that the users to be removed would be able to be removed
            foreach (TUser fromUser in removeUsers)
            {
                try
                {
                    if (fromUser.Id == Guid.Empty)
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveUnsavedUserFromRole);
                    }
                    ValidateRemoveUser(tRole, fromUser);
                }
                catch (Exception ex)
                {
                    // Each failure is wrapped with the user and role names, with the original
                    // exception kept as the inner exception.
                    string message = string.Format(BeltaTor_Resources.UnableToRemoveUserFromRole,
                        fromUser.DirectoryQualifiedName(), tRole.DirectoryQualifiedName());
                    IdentityOperationException toEx = new IdentityOperationException(message, ex);
                    exceptions.Add(toEx);
                }
            }

            // Validate that the users to be added would be able to be added
            foreach (TUser toUser in addUsers)
            {
                try
                {
                    if (toUser.Id == Guid.Empty)
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.UnableToAddUnsavedUserToRole);
                    }
                    ValidateAddUser(tRole, toUser);
                }
                catch (Exception ex)
                {
                    string message = string.Format(BeltaTor_Resources.UnableToAddUserToRole,
                        toUser.DirectoryQualifiedName(), tRole.DirectoryQualifiedName());
                    IdentityOperationException toEx = new IdentityOperationException(message, ex);
                    exceptions.Add(toEx);
                }
            }

            // Throw an aggregate exception if anything failed validation above
            if (exceptions.Any())
            {
                throw new AggregateException(
                    string.Format(BeltaTor_Resources.UnableToUpdateRoleMembership, tRole.DirectoryQualifiedName()),
                    exceptions);
            }
        }
    }
}
