/*
 * Start event for adding permissions to roles, carrying the acting user, entity count and a
 * sequence of strings.
 */
namespace BeltaTor.Enterprise.Events
{
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleAddPermissionsEventStart : BulkActionEventWithObjectBase<IEnumerable<string>>
    {
        public BulkRoleAddPermissionsEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<string> options) : base(context, entityCount, options)
        {
        }
    }
}
