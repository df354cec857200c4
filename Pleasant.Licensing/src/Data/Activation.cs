/*
 * Holds one activation of a product under a license. The license key goes to the base class as the
 * object's key, and the constructor stores the product key, the optional id, the issue date and
 * the optional expiry and closed dates.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pleasant.Licensing.Data
{
    public sealed class Activation : LicensingObject
    {
        public Activation(string licenseKey, 
                          string productKey, 
                          int? id, 
                          DateTimeOffset issuedDate, 
                          DateTimeOffset? expiryDate, 
                          DateTimeOffset? closedDate)
            : base(licenseKey)
        {
            ProductKey = productKey;
            Id = id;
            // IssuedDate is declared on the base class, and its internal setter lets this
            // constructor assign it.
            IssuedDate = issuedDate;
            ExpiryDate = expiryDate;
            ClosedDate = closedDate;
        }

        public string ProductKey { get; [ExcludeFromCodeCoverage] internal set; }

        public int? Id { get; [ExcludeFromCodeCoverage] internal set; }

        public DateTimeOffset? ExpiryDate { get; [ExcludeFromCodeCoverage] internal set; }

        public DateTimeOffset? ClosedDate { get; [ExcludeFromCodeCoverage] internal set; }
    }
}
