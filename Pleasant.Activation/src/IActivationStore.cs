/*
 * Persists three separate items between runs: the license key, the id of a pending manual request
 * and the raw signed lease, each with its own save, get and clear.
 */
using System;

using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Activation
{
    [Injectable]
    public interface IActivationStore
    {
        void SaveLicenseKey(string licenseKey);
        String GetLicenseKey();
        void ClearLicenseKey();

        void SaveRequestId(Guid requestId);
        /// <summary>
        /// Null means no manual request is pending, which makes Activate(ActivationTransferObject)
        /// fail.
        /// </summary>
        Guid? GetRequestId();
        void ClearRequestId();

        void SaveActivationLease(ActivationTransferObject lease);
        ActivationTransferObject GetActivationLease();
        void ClearActivationLease();
    }
}
