using System;
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    /// <summary>
    /// A service to send and verify phone verification tokens.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IPhoneVerificationService
    {
        /// <summary>
        /// A null phone means the user's stored number; passing one lets a new number be checked
        /// before it is saved.
        /// </summary>
        void SendNotification(Guid userId, string phone = null);
        void Verify(Guid userId, string token, string phone = null);
    }
}
