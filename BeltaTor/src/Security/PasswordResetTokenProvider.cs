/*
 * Packs a password reset ticket into three bundled string fields and back. Unlike the base
 * provider, it accepts expired tickets and only flags them.
 */
using System;
using System.Linq;
using System.Text;

using Pleasant.Conversion;
using Pleasant.DependencyInjection;

namespace BeltaTor.Security {

    [Injectable]
    public class PasswordResetTokenProvider: EncryptedTokenProvider<PasswordResetTicket>, IPasswordResetTokenProvider {

        public PasswordResetTokenProvider(IDataProtector protector): base(protector) {
        }

        protected override Byte[] PackTicket(PasswordResetTicket ticket) {

            // Expiry is written as UTC round-trip text, or as an empty string when absent so it
            // unpacks as null.
            String[] data = new String[] {ticket.UserId.ToString(), ticket.OldPasswordHash, ticket.ExpiryDate?.ToUniversalTime().ToString("O")??""};

            return Bundler.Bundle(data);
        }

        protected override PasswordResetTicket UnpackTicket(Byte[] data) {

            var values = Bundler.Unbundle(data).Select(x => Encoding.UTF8.GetString(x)).ToList();
            // A wrong field count returns null, and the base Validate then rejects the token.
            if(values.Count != 3) {
                return null;
            }

            var ticket = new PasswordResetTicket() {UserId = Guid.Parse(values[0]), OldPasswordHash = values[1], ExpiryDate = !String.IsNullOrEmpty(values[2]) ? (DateTimeOffset?)DateTimeOffset.Parse(values[2]) : null};

            return ticket;
        }

        protected override bool ValidateTicket(PasswordResetTicket ticket) {
            // Always returns true, so an expired ticket still comes back from Validate with
            // Expired set, and callers must check that flag.
            ticket.Expired = !base.ValidateTicket(ticket);
            return true;
        }
    }
}
