/*
 * Start event for setting a user policy; its options are a single Guid that may be null.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;

    using BeltaTor.Context;

    public class BulkUserSetPolicyEventStart : BulkActionEventWithObjectBase<Guid?>
    {
        public BulkUserSetPolicyEventStart(IIdentityOperationContext context, int entityCount, Guid? options) : base(context, entityCount, options)
        {
        }
    }
}
