/*
 * Turns an email verification ticket into four UTF-8 string fields bundled into bytes, and back
 * again. The base provider handles encryption, decryption and the expiry check around these two
 * steps.
 */
using System;
using System.Linq;
using System.Text;

using Pleasant.Conversion;
using Pleasant.DependencyInjection;

namespace BeltaTor.Security {

    [Injectable]
    public class EmailVerificationTokenProvider: EncryptedTokenProvider<EmailVerificationTicket>, IEmailVerificationTokenProvider {

        public EmailVerificationTokenProvider(IDataProtector protector) : base(protector) {
        }

        protected override byte[] PackTicket(EmailVerificationTicket ticket) {

            // Expiry is converted to UTC and written in the round-trip "O" format, so parsing
            // restores the same instant.
            String[] data = new String[] {ticket.UserId.ToString(), ticket.CurrentEmail??"", ticket.EmailBeingVerified, ticket.ExpiryDate?.ToUniversalTime().ToString("O")??""};

            return Bundler.Bundle(data);
        }

        protected override EmailVerificationTicket UnpackTicket(Byte[] data) {

            var values = Bundler.Unbundle(data).Select(x => Encoding.UTF8.GetString(x)).ToList();
            // Any field count other than four gives null, which the base Validate treats as an
            // invalid token.
            if(values.Count != 4) {
                return null;
            }

            // A malformed user id makes Guid.Parse throw, and the base Validate catches that and
            // returns null.
            var ticket = new EmailVerificationTicket() {UserId = Guid.Parse(values[0])};
            // An empty field maps back to null, which mirrors how a null CurrentEmail was packed.
            ticket.CurrentEmail = String.IsNullOrEmpty(values[1]) ? null : values[1];
            ticket.EmailBeingVerified = values[2];
            ticket.ExpiryDate = !String.IsNullOrEmpty(values[3]) ? (DateTimeOffset?)DateTimeOffset.Parse(values[3]) : null;

            return ticket;
        }
    }
}
