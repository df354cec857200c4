/*
 * Pairs a license key and a data block with a random request id that is generated at construction.
 */
using System;

namespace Pleasant.Licensing.Data
{
    public sealed class ActivationRequest : ActivationPayload
    {
        public ActivationRequest(string licenseKey, DataBlock data)
            : base(data)
        {
            LicenseKey = licenseKey;
            // Each construction gets a new Guid, so two requests built from the same inputs still
            // differ. The internal setter allows the id to be replaced later.
            RequestId = Guid.NewGuid();
        }

        public string LicenseKey { get; private set; }

        public Guid RequestId { get; internal set; }
    }
}
