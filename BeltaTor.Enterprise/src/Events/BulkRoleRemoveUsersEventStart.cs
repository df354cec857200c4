/*
 * Start event for removing users from roles, carrying the acting user, entity count and a sequence
 * of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleRemoveUsersEventStart : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleRemoveUsersEventStart(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
