/*
 * Start event for modifying users, carrying the acting user, entity count and the
 * ModifyUserOptions requested.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;
    using BeltaTor.Enterprise.Model;

    public class BulkUserModifyUsersEventStart : BulkActionEventWithObjectBase<ModifyUserOptions>
    {
        public BulkUserModifyUsersEventStart(IIdentityOperationContext context, int entityCount, ModifyUserOptions options) : base(context, entityCount, options)
        {
        }
    }
}
