/*
 * Completion event for deleting roles, carrying only the acting user and the entity count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkRoleDeleteRolesEventComplete : BulkActionEventBase
    {
        public BulkRoleDeleteRolesEventComplete(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
