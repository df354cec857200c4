/*
 * Start event for syncing users, carrying the acting user, entity count and the SyncOptions flags.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;
    using BeltaTor.Enterprise.Model;

    public class BulkUserSyncEventStart : BulkActionEventWithObjectBase<SyncOptions>
    {
        public BulkUserSyncEventStart(IIdentityOperationContext context, int entityCount, SyncOptions options) : base(context, entityCount, options)
        {
        }
    }
}
