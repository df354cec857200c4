/*
 * Raised by SyncRoles once the batch ends, with the acting user and count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkRoleSyncEventComplete : BulkActionEventBase
    {
        public BulkRoleSyncEventComplete(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
