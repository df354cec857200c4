using System;

using BeltaTor.Model;

namespace BeltaTor.Security {

    /// <summary>
    /// An information bundle to facilitate the phone number validation process
    /// </summary>
    public class PhoneVerificationTokenContext: TotpTokenContext {

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public IUser User { get; set; }

        /// <summary>
        /// Gets or sets the phone number being tested.
        /// </summary>
        public String PhoneNumber { get; set; }

        /// <summary>
        /// Creates a string representation of this instance.
        /// </summary>
        public override string ToString() {
            // The label printed uses the email ticket's type name, not this class's.
            return String.Format("{0} for {1} verifying [{2}], lifespan: {3}", typeof(EmailVerificationTicket).Name, User.UserName, PhoneNumber, Lifespan.TotalSeconds);
        }
    }
}
