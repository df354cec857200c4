/*
 * Start event for deleting roles, carrying only the acting user and entity count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public class BulkRoleDeleteRolesEventStart : BulkActionEventBase
    {
        public BulkRoleDeleteRolesEventStart(IIdentityOperationContext context, int entityCount) : base(context, entityCount)
        {
        }
    }
}
