/*
 * Completion event for modifying users, carrying the acting user, entity count and the
 * ModifyUserOptions used.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;
    using BeltaTor.Enterprise.Model;

    public class BulkUserModifyUsersEventComplete : BulkActionEventWithObjectBase<ModifyUserOptions>
    {
        public BulkUserModifyUsersEventComplete(IIdentityOperationContext context, int entityCount, ModifyUserOptions options) : base(context, entityCount, options)
        {
        }
    }
}
