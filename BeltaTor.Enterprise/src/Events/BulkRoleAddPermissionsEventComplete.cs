/*
 * Completion event for adding permissions to roles, carrying the acting user, entity count and a
 * sequence of strings.
 */
namespace BeltaTor.Enterprise.Events
{
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleAddPermissionsEventComplete : BulkActionEventWithObjectBase<IEnumerable<string>>
    {
        public BulkRoleAddPermissionsEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<string> options) : base(context, entityCount, options)
        {
        }
    }
}
