/*
 * Completion event for adding sub-roles to roles, carrying the acting user, entity count and a
 * sequence of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleAddSubRolesEventComplete : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleAddSubRolesEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
