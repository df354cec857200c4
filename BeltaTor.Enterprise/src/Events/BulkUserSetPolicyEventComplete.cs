/*
 * Completion event for setting a user policy; its options are a single Guid that may be null.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;

    using BeltaTor.Context;

    public class BulkUserSetPolicyEventComplete : BulkActionEventWithObjectBase<Guid?>
    {
        public BulkUserSetPolicyEventComplete(IIdentityOperationContext context, int entityCount, Guid? options) : base(context, entityCount, options)
        {
        }
    }
}
