/*
 * Completion event for syncing users, carrying the acting user, entity count and the SyncOptions
 * flags.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;
    using BeltaTor.Enterprise.Model;

    public class BulkUserSyncEventComplete : BulkActionEventWithObjectBase<SyncOptions>
    {
        public BulkUserSyncEventComplete(IIdentityOperationContext context, int entityCount, SyncOptions options) : base(context, entityCount, options)
        {
        }
    }
}
