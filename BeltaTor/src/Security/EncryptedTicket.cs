/*
 * Base ticket type for encrypted tokens; a null ExpiryDate means the ticket never expires.
 */
using System;

namespace BeltaTor.Security {

    public abstract class EncryptedTicket {
        public DateTimeOffset? ExpiryDate { get; set; }
    }
}
