/*
 * Start event for removing permissions from roles, carrying the acting user, entity count and a
 * sequence of strings.
 */
namespace BeltaTor.Enterprise.Events
{
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleRemovePermissionsEventStart : BulkActionEventWithObjectBase<IEnumerable<string>>
    {
        public BulkRoleRemovePermissionsEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<string> options) : base(context, entityCount, options)
        {
        }
    }
}
