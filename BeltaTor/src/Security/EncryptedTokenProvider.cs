/*
 * Converts tickets to opaque tokens and back. Generate has the subclass pack a ticket into bytes,
 * protects them with the injected IDataProtector and Base64-encodes the result. Validate reverses
 * those steps, has the subclass unpack the ticket, then applies ValidateTicket. Failures in either
 * direction are logged and returned as null rather than thrown.
 */
using System;

using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace BeltaTor.Security {

    [Injectable(InjectableCardinality.ZeroOrMore)]
    public abstract class EncryptedTokenProvider<TTicket>: IDataTokenProvider<TTicket> where TTicket : EncryptedTicket {

        protected abstract Byte[] PackTicket(TTicket ticket);
        protected abstract TTicket UnpackTicket(Byte[] data);

        protected ILog Log { get; }
        private IDataProtector Protector { get; }

        protected EncryptedTokenProvider(IDataProtector protector) {

            // A null protector fails at construction instead of on first use.
            Protector = protector ?? throw new ArgumentNullException(nameof(protector));

            Log = LogManager.GetLogger(GetType());
        }

        public virtual string Generate(TTicket ticket) {

            try {
                var data = PackTicket(ticket);
                return Encrypt(data);
            } catch(Exception ex) {
                Log.Error($"Failed to generate a token for ticket {ticket}", ex);
                return null;
            }
        }

        public virtual TTicket Validate(string token) {

            if(String.IsNullOrEmpty(token)) {
                return default(TTicket);
            }

            try {

                var data = Decrypt(token);
                var ticket = UnpackTicket(data);
                // Both a null result from UnpackTicket and a failed ValidateTicket give default,
                // which is null because TTicket is a class.
                return ticket != null && ValidateTicket(ticket) ? ticket : default(TTicket);

            } catch(Exception ex) {
                Log.Error("Failed to validate token", ex);
                return default(TTicket);
            }
        }

        private String Encrypt(Byte[] data) {

            var encrypted = Protector.Protect(data);
            return Convert.ToBase64String(encrypted);
        }

        private Byte[] Decrypt(String token) {

            // Malformed Base64 throws here, and Validate catches it.
            var encrypted = Convert.FromBase64String(token);
            return Protector.Unprotect(encrypted);
        }

        protected virtual bool ValidateTicket(TTicket ticket) {
            // An expiry exactly equal to the current time counts as expired.
            return !ticket.ExpiryDate.HasValue || ticket.ExpiryDate > DateTimeOffset.Now;
        }
    }
}
