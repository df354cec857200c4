/*
 * Raised by SyncRoles before the batch runs, with the acting user and count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkRoleSyncEventStart : BulkActionEventBase
    {
        public BulkRoleSyncEventStart(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
