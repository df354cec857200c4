/*
 * Start event for adding users to roles, carrying the acting user, entity count and a sequence of
 * Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleAddUsersEventStart : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleAddUsersEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
