/*
 * Start event for deleting users, carrying only the acting user and entity count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkUserDeleteUsersEventStart : BulkActionEventBase
    {
        public BulkUserDeleteUsersEventStart(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
