/*
 * Base for bulk-action events: hands the context's acting user to the principal base and records
 * the entity count.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;
    using BeltaTor.Events;

    public abstract class BulkActionEventBase : IdentityPrincipalEventBase
    {
        public int EntityCount { get; }

        protected BulkActionEventBase(IIdentityOperationContext context, int entityCount) : base(context.ActingUser)
        {
            EntityCount = entityCount;
        }
    }
}
