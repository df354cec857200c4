using System;
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    /// <summary>
    /// A service to send and verify password reset tokens.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IPasswordResetService
    {
        /// <summary>
        /// Only an email is given here; the user is found from it, and the token arrives later with
        /// the user's id.
        /// </summary>
        void SendNotification(string email);
        void ResetPassword(Guid userId, string token, string newPassword);
    }
}
