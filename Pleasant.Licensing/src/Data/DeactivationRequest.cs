/*
 * Pairs a license key and a positive activation id with a data block.
 */
using System;

namespace Pleasant.Licensing.Data
{
    public sealed class DeactivationRequest : ActivationPayload
    {
        public DeactivationRequest(string licenseKey, int activationId, DataBlock data)
            : base(data)
        {
            LicenseKey = licenseKey;
            // Zero and negative ids throw ArgumentOutOfRangeException, so no instance ever holds
            // one.
            if (activationId <= 0)
            {
                throw new ArgumentOutOfRangeException("activationId");
            }

            ActivationId = activationId;
        }

        public string LicenseKey { get; private set; }

        public int ActivationId { get; private set; }
    }
}
