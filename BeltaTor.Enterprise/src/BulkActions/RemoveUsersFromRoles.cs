/*
 * Removes a chosen set of users from the direct user list of each role in a bulk role operation,
 * and previews which users would lose the role. Execute subtracts the loaded users from the role's
 * direct users and hands the rest to IRoleManager. Preview works out which users would still reach
 * the role through roles above it, including that roles in the same operation lose the same users.
 * It then marks each current user as kept, removed or not removable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Model;
using MelveTec;
using BeltaTor.Validation;
using Pleasant.Extensions;
using Pleasant.Events.Domain;
using BeltaTor.Localization;

namespace BeltaTor.Enterprise.BulkActions
{
    public class RemoveUsersFromRoles : BulkAction<IRole, IEnumerable<Guid>, IEnumerable<IUser>, BulkRolePreviewUsers, IIdentityOperationContext>, IRemoveUsersFromRoles
    {
        #region Dependencies

        private IRoleManager Manager { get; }
        protected IRemoveRoleValidation RemoveRoleValidation { get; }

        public RemoveUsersFromRoles(IRoleManager roleManager, IRemoveRoleValidation removeRoleValidation)
        {
            Manager = roleManager;
            RemoveRoleValidation = removeRoleValidation;
        }

        #endregion

        #region Full Methods

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleRemoveUsersEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleRemoveUsersEventComplete(context, count, options));
        }

        protected override IEnumerable<IUser> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> userIds, IEnumerable<IRole> entities)
        {
            return repo.Linq<IUser>().Where(r => userIds.Contains(r.Id));
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IUser> users, IEnumerable<IRole> entities)
        {
            try
            {
                // Any exception from the manager becomes a failure for this role, carrying its
                // message.
                Manager.SetDirectUsers(role, role.DirectUsers.Except(users));

                return BulkExecuteResult.Passed(role);
            }
            catch (Exception ex)
            {
                return BulkExecuteResult.Failure(role, ex.Message);
            }
        }

        protected override BulkRolePreviewUsers Preview(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IUser> users, IEnumerable<IRole> roles)
        {
            var preview = new BulkRolePreviewUsers();
            preview.Id = role.Id;
            preview.Name = role.Name;

            // Roles reached upward through ParentRoles that are in this operation, so they lose
            // the same users.
            var parentRoles = role.SelectManyRecursiveCyclic(r => r.ParentRoles)
                    .Where(r => roles.Contains(r));

            // Roles above the parents that are outside the operation; their users keep reaching
            // this role.
            var siblingRoles = role.ParentRoles
                .SelectManyRecursiveCyclic(r => r.ParentRoles)
                .Except(parentRoles);

            // Every user the role has now; these are the users the preview lists.
            var allInheritedUsers = role
                .SelectManyRecursiveCyclic(r => r.ParentRoles)
                .SelectMany(r => r.DirectUsers)
                .Distinct();

            var newDirectUsers = role.DirectUsers.Except(users);

            // Example: user U is direct on this role and on an ancestor P in siblingRoles.
            // Removing U drops U from newDirectUsers, but P still carries U, so U shows NoChange,
            // no longer direct.
            var newUsers = parentRoles.SelectMany(r => r.DirectUsers)
                .Distinct()
                .Except(users)
                .Union(
                    siblingRoles.SelectMany(r => r.DirectUsers)
                        .Distinct()
                ).Union(newDirectUsers);

            // With canChange false, every listed user of a directory role becomes CannotRemove.
            if (role.Directory != null)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.CannotRemoveUserFromDirectoryRole;
                preview.Users = allInheritedUsers.Select(u => PreviewUserChange(context, u, role, newDirectUsers, newUsers, false)).ToList();
            }
            else
            {
                preview.Users = allInheritedUsers.Select(u => PreviewUserChange(context, u, role, newDirectUsers, newUsers, true)).ToList();

                if(preview.Users.Any(u => u.Change == PreviewChangeType.CannotRemove))
                {
                    preview.Status = BulkPropertyEnum.CannotChange;
                    preview.WarningMessage = BeltaTor_Resources.PreviewCannotRemoveAllUsersFromRole;
                }
            }

            // NoChange never replaces CannotChange here, so a blocked role stays blocked even when
            // no user is direct.
            if (users.All(u => !role.DirectUsers.Contains(u)) && preview.Status != BulkPropertyEnum.CannotChange)
            {
                preview.Status = BulkPropertyEnum.NoChange;
            }

            return preview;
        }

        private ObjectPreview PreviewUserChange(IIdentityOperationContext context, IUser user, IRole role, IEnumerable<IUser> newDirectUsers, IEnumerable<IUser> newUsers, bool canChange)
        {
            // The user is blocked when this check reports true for their direct roles without this
            // one, and they no longer reach the role another way.
            if (RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser(context, user, user.DirectRoles.Except(role.ToEnumerable())) && !newUsers.Contains(user))
            {
                canChange = false;
            }

            // Direct follows the new direct list for kept users and the current one for dropped
            // users.
            if (newUsers.Contains(user) || newDirectUsers.Contains(user))
            {
                return new ObjectPreview
                {
                    Name = user.UserName,
                    Direct = newDirectUsers.Contains(user),
                    Change = canChange
                        ? PreviewChangeType.NoChange
                        : PreviewChangeType.CannotRemove
                };
            }
            else
            {
                return new ObjectPreview
                {
                    Name = user.UserName,
                    Direct = role.DirectUsers.Contains(user),
                    Change = canChange
                        ? PreviewChangeType.Removed
                        : PreviewChangeType.CannotRemove
                };
            }
        }

        #endregion
    }
}
