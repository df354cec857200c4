/*
 * Completion event for removing roles from users, carrying the acting user, entity count and a
 * sequence of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkUserRemoveRolesEventComplete : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkUserRemoveRolesEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
