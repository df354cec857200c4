/*
 * Adds a read-only options value of any type to the bulk event base, set once at construction.
 */
namespace BeltaTor.Enterprise.Events
{
    using BeltaTor.Context;

    public abstract class BulkActionEventWithObjectBase<TOptions> : BulkActionEventBase
    {
        public TOptions Options { get; }

        protected BulkActionEventWithObjectBase(IIdentityOperationContext context, int entityCount, TOptions options)
            : base(context, entityCount)
        {
            Options = options;
        }
    }
}
