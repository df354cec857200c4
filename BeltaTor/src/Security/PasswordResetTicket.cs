/*
 * Carries the user and an old password hash through an encrypted reset token; Expired is set
 * during validation, not by callers.
 */
using System;

namespace BeltaTor.Security {

    public class PasswordResetTicket: EncryptedTicket {

        public Guid UserId { get; set; }
        public String OldPasswordHash { get; set; }
        public bool Expired { get; internal set; }

        public override string ToString() {
            return String.Format("{0} for user {1}, expires: {2} {3}", typeof(PasswordResetTicket).Name, UserId, ExpiryDate, Expired ? "[Expired]" : "");
        }
    }
}
