/*
 * Completion event for removing permissions from roles, carrying the acting user, entity count and
 * a sequence of strings.
 */
namespace BeltaTor.Enterprise.Events
{
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleRemovePermissionsEventComplete : BulkActionEventWithObjectBase<IEnumerable<string>>
    {
        public BulkRoleRemovePermissionsEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<string> options) : base(context, entityCount, options)
        {
        }
    }
}
