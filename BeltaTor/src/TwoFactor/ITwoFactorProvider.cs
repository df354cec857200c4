using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.TwoFactor
{
    /// <summary>
    /// A service to verify user identity using secondary authententication
    /// </summary>
    [Injectable(InjectableCardinality.OneOrMany)]
    public interface ITwoFactorProvider
    {
        /// <summary>
        /// A unique string identifying this provider type
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Name and Description are for display; Identifier is what lookups and stored defaults
        /// use.
        /// </summary>
        string Name { get; }
        string Description { get; }

        /// <summary>
        /// Whether this provider will need to be configured before it can be used.
        /// OTP verification codes, for example, only need a way to send the code and 
        /// won't be configured, although there may be additional steps for a user to
        /// initialize their account.  A provider that sends an email token, though, 
        /// would typically ask the user to confirm their email address first.
        /// </summary>
        bool SupportsEnrollment { get; }

        /// <summary>
        /// Both the user and the policy are needed, since a provider may be configured per user and
        /// also governed by the policy.
        /// </summary>
        bool IsConfigured(IUser user, IUserPolicy policy);
        void SendNotification(System.Guid userId);
        /// <summary>
        /// Returns false on a bad token rather than throwing, unlike the verification services
        /// above.
        /// </summary>
        bool Verify(IUser user, IUserPolicy policy, string token);
    }
}
