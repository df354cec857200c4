/*
 * Completion event for adding users to roles, carrying the acting user, entity count and a
 * sequence of Guids.
 */
namespace BeltaTor.Enterprise.Events
{
    using System;
    using System.Collections.Generic;

    using BeltaTor.Context;

    public class BulkRoleAddUsersEventComplete : BulkActionEventWithObjectBase<IEnumerable<Guid>>
    {
        public BulkRoleAddUsersEventComplete(IIdentityOperationContext context, int entityCount, IEnumerable<Guid> options) : base(context, entityCount, options)
        {
        }
    }
}
