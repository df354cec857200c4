/*
 * Completion event for removing sub-roles from roles, carrying the acting user, entity count and a
 * sequence of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleRemoveSubRolesEventComplete : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleRemoveSubRolesEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
