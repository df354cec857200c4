/*
 * Carries the user, their current email and the address being verified through an encrypted email
 * verification token.
 */
using System;

namespace BeltaTor.Security {

    public class EmailVerificationTicket: EncryptedTicket {

        public Guid UserId { get; set; }

        /// <summary>
        /// Packed as an empty string when null and read back as null.
        /// </summary>
        public String CurrentEmail { get; set; }
        public String EmailBeingVerified { get; set; }

        public override string ToString() {
            return String.Format("{0} for {1} verifying [{2}], expires: {3}", typeof(EmailVerificationTicket).Name, UserId, EmailBeingVerified, ExpiryDate);
        }
    }
}
