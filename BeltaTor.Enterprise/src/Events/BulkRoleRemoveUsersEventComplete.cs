/*
 * Completion event for removing users from roles, carrying the acting user, entity count and a
 * sequence of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleRemoveUsersEventComplete : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleRemoveUsersEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
