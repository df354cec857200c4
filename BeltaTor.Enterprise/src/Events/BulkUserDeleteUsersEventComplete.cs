/*
 * Completion event for deleting users, carrying only the acting user and the entity count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkUserDeleteUsersEventComplete : BulkActionEventBase
    {
        public BulkUserDeleteUsersEventComplete(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
