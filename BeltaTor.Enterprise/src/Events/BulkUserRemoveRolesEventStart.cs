/*
 * Start event for removing roles from users, carrying the acting user, entity count and a sequence
 * of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkUserRemoveRolesEventStart : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkUserRemoveRolesEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
