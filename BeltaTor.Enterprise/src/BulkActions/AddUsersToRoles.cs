/*
 * Bulk action that adds a chosen set of users as direct users of each selected role, with a
 * per-role preview of the users the role would then cover. LoadAdditionalData turns the option
 * Guids into users, which Execute and Preview receive. Execute merges them into the role's direct
 * users and turns any exception into a failed result for that role. Preview blocks roles that
 * belong to a directory and marks each listed user as added, unchanged or inherited.
 */
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Localization;
using BeltaTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Enterprise.BulkActions
{
    public class AddUsersToRoles : BulkAction<IRole, IEnumerable<Guid>, IEnumerable<IUser>, BulkRolePreviewUsers, IIdentityOperationContext>, IAddUsersToRoles
    {
        IRoleManager Manager { get; }

        public AddUsersToRoles(IRoleManager roleManager)
        {
            Manager = roleManager;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleAddUsersEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleAddUsersEventComplete(context, count, options));
        }

        protected override IEnumerable<IUser> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> userIds, IEnumerable<IRole> entities)
        {
            // Ids with no matching user are simply absent from the result.
            return repo.Linq<IUser>().Where(r => userIds.Contains(r.Id));
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IUser> users, IEnumerable<IRole> entities)
        {
            try
            {
                // SetDirectUsers gets the full merged set, so existing direct users must be
                // unioned in or they would be dropped.
                Manager.SetDirectUsers(role, role.DirectUsers.Union(users));
                return BulkExecuteResult.Passed(role);
            }
            catch (Exception e)
            {
                // Any exception here becomes a failure entry carrying its message instead of
                // leaving Execute.
                return BulkExecuteResult.Failure(role, e.Message);
            }
        }

        protected override BulkRolePreviewUsers Preview(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IUser> users, IEnumerable<IRole> entities)
        {
            var preview = new BulkRolePreviewUsers()
            {
                Id = role.Id,
                Name = role.Name
            };

            // Users already covered are the direct users of the roles that
            // SelectManyRecursiveCyclic reaches from this role through ParentRoles, with
            // duplicates removed.
            var currentUsers = role.SelectManyRecursiveCyclic(r => r.ParentRoles).SelectMany(r => r.DirectUsers).Distinct();
            var newDirectUsers = role.DirectUsers.Union(users);
            var targetUsers = currentUsers.Union(users);

            // Roles with a directory cannot take users here, so the preview carries a warning and
            // every user row is shown as Inherited.
            if (role.Directory != null)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.CannotAddUserToDirectoryRole;
                preview.Users = targetUsers.Select(u => PreviewUserChange(u, newDirectUsers, currentUsers, false)).ToList();
            }
            else
            {
                preview.Users = targetUsers.Select(u => PreviewUserChange(u, newDirectUsers, currentUsers, true)).ToList();
            }

            // NoChange needs every requested user to be a direct user already, and never overrides
            // CannotChange.
            if (users.All(u => role.DirectUsers.Contains(u)) && preview.Status != BulkPropertyEnum.CannotChange)
            {
                preview.Status = BulkPropertyEnum.NoChange;
            }

            return preview;
        }

        private ObjectPreview PreviewUserChange(IUser user, IEnumerable<IUser> newDirectUsers, IEnumerable<IUser> currentUsers, bool canChange)
        {
            if (currentUsers.Contains(user))
            {
                return new ObjectPreview()
                {
                    Name = user.UserName,
                    Direct = newDirectUsers.Contains(user),
                    Change = canChange ? PreviewChangeType.NoChange : PreviewChangeType.Inherited
                };
            }
            else
            {
                // A user not yet covered would only arrive through the direct merge, so Direct is
                // always true here.
                return new ObjectPreview()
                {
                    Name = user.UserName,
                    Direct = true,
                    Change = canChange ? PreviewChangeType.Added : PreviewChangeType.Inherited
                };
            }
        }
    }
}
