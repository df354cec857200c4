/*
 * Start event for adding roles to users, carrying the acting user, entity count and a sequence of
 * Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkUserAddRolesEventStart : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkUserAddRolesEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
