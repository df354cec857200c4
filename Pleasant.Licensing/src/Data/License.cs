/*
 * Represents a license keyed by its license key. It links a client key and a product key to the
 * license's open activations and its issue date.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Licensing.Data
{
    public sealed class License : LicensingObject
    {
        public License(
            string licenseKey,
            string clientKey,
            string productKey,
            IEnumerable<Activation> openActivations,
            DateTimeOffset issuedDate)
            : base(licenseKey)
        {
            ClientKey = clientKey;
            ProductKey = productKey;
            // The sequence reference is kept as passed, so a lazy or mutable source is read again
            // each time it is enumerated.
            OpenActivations = openActivations;
            IssuedDate = issuedDate;
        }

        public string ClientKey { get; private set; }

        public string ProductKey { get; private set; }

        public IEnumerable<Activation> OpenActivations { get; private set; }
    }
}
