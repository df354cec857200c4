/*
 * Transport to the licensing server; ActivationManager turns any exception thrown here into a
 * failed result with the communication error prefix.
 */
using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Activation
{
    [Injectable]
    public interface IActivationClient
    {
        LicensingServiceResult RequestActivation(ActivationTransferObject request);
        LicensingServiceResult RequestDeactivation(ActivationTransferObject request);
    }
}
