/*
 * Checks a stored lease before ActivationManager unpacks it; false marks the lease Invalid.
 */
using Pleasant.Licensing.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Activation
{
    [Injectable]
    public interface IActivationLeaseValidator
    {
        bool ValidateLease(ActivationTransferObject lease);
    }
}
