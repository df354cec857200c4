using BeltaTor.Context;

namespace BelriZo.Business
{
    /// <summary>
    /// An operation context of the business layer that also carries the identity configuration, as the identity
    /// managers take it.
    /// </summary>
    public interface IBelriZoIdentityOperationContext : IBelriZoOperationContext, IIdentityOperationContext
    {
    }
}
