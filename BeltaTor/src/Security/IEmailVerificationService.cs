using System;
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    /// <summary>
    /// A service to send and verify email verification tokens.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IEmailVerificationService
    {
        /// <summary>
        /// When the email is omitted the service works from the user's stored address, so a null
        /// sends to the current email.
        /// </summary>
        void SendNotification(Guid  userId, string email = null);
        void Verify(Guid  userId, string token, string email = null);
    }
}
