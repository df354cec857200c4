/*
 * Bulk action that sets or clears the direct policy of each selected user. A null policy id means
 * no direct policy, shown in the preview with the Inherited resource text. LoadAdditionalData
 * resolves the id once; Execute writes that policy to every user, and Preview reports whether each
 * user's direct policy would change.
 */
using MelveTec;
using Pleasant.Events.Domain;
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
    public class SetPolicies : BulkAction<IUser, Guid?, IUserPolicy, BulkUserPreviewPolicy, IIdentityOperationContext>, ISetPolicies
    {
        IUserManager Manager { get; }

        public SetPolicies(IUserManager userManager)
        {
            Manager = userManager;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, Guid? options, int count)
        {
            DomainEvents.Raise(new BulkUserSetPolicyEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, Guid? options, int count)
        {
            DomainEvents.Raise(new BulkUserSetPolicyEventComplete(context, count, options));
        }

        protected override IUserPolicy LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, Guid? policyId, IEnumerable<IUser> entities)
        {
            if (policyId.HasValue)
            {
                // Single throws if no policy, or more than one, has this id.
                return repo.Linq<IUserPolicy>().Single(x => x.Id == policyId);
            }
            else
            {
                return null;
            }
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IUser user, Guid? options, IUserPolicy policy, IEnumerable<IUser> entities)
        {
            // A null policy clears the direct policy.
            user.DirectPolicy = policy;
            Manager.Update(user);
            return BulkExecuteResult.Passed(user);
        }

        protected override BulkUserPreviewPolicy Preview(IIdentityOperationContext context, DataRepository repo, IUser user, Guid? policyId, IUserPolicy policy, IEnumerable<IUser> entities)
        {
            var policyName = BeltaTor_Resources.Inherited;
            if (policy != null)
            {
                policyName = policy.Name;
            }

            var preview = new BulkUserPreviewPolicy()
            {
                Id = user.Id,
                Name = user.DisplayName,
                PolicyName = policyName
            };

            // NoChange when the user has no direct policy and none is requested, or already has
            // the requested one. For example, a user with a direct policy and a null request gives
            // Change.
            preview.Status = (user.DirectPolicy == null && policyId == null) || (user.DirectPolicy != null && user.DirectPolicy.Id == policyId) ? BulkPropertyEnum.NoChange : BulkPropertyEnum.Change;
            return preview;
        }
    }
}
