/*
 * Describes the reply to an activation. It holds a request Guid, an optional activation id, the
 * issue date, an optional expiry date, and response data that is passed to the base as its
 * DataBlock.
 */
using System;

namespace Pleasant.Licensing.Data
{
    public sealed class ActivationResponse : ActivationPayload
    {
        /// <summary>
        /// Every value is stored exactly as given; nothing is checked here.
        /// </summary>
        public ActivationResponse(Guid requestId, int? activationId, DateTimeOffset issuedDate, DateTimeOffset? expiryDate, DataBlock responseData)
            : base(responseData)
        {
            RequestId = requestId;
            ActivationId = activationId;
            IssuedDate = issuedDate;
            ExpiryDate = expiryDate;
        }

        public Guid RequestId { get; private set; }

        public int? ActivationId { get; private set; }

        public DateTimeOffset IssuedDate { get; private set; }

        public DateTimeOffset? ExpiryDate { get; private set; }
    }
}
