/*
 * Shared base for two-factor providers. Subclasses supply the identifier, display name,
 * description, enrollment support and token verification. This class finds the user and policy
 * configurations that belong to the provider by its Identifier. The TryGetConfiguration helpers
 * return false and log a warning under the provider's Name when the entry is missing or marked
 * disabled, so a subclass's Verify can stop early. Sending a notification does nothing unless a
 * subclass overrides it.
 */
using BeltaTor.Model;
using Pleasant.Logging;
using System;
using System.Linq;

namespace BeltaTor.TwoFactor
{
    public abstract class TwoFactorProvider : ITwoFactorProvider
    {
        /// <summary>
        /// One static logger serves every provider instance; the helpers' warnings are written
        /// here.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public abstract string Identifier { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }

        /// <summary>
        /// Indicates whether or not the provider supports user-driven enrollment
        /// </summary>
        /// <remarks>
        /// This lets implementors show/hide the enrollment option based on whether the provider can even enroll
        /// </remarks>
        /// <value>
        /// <c>true</c> to support enrollment driven from the user profile; otherwise, <c>false</c>.
        /// </value>
        public abstract bool SupportsEnrollment { get; }

        public abstract bool Verify(IUser user, IUserPolicy policy, string token);

        public virtual bool IsConfigured(IUser user, IUserPolicy policy)
        {
            // Both the user and the policy must hold an entry whose provider matches Identifier,
            // ignoring case. Disabled is not checked, so a disabled entry still counts as
            // configured.
            return user.GetTwoFactorConfigurations().Any(c => string.Equals(c.Provider, Identifier, StringComparison.InvariantCultureIgnoreCase))
                && policy.GetTwoFactorConfigurations().Any(c => string.Equals(c.Provider, Identifier, StringComparison.InvariantCultureIgnoreCase));
        }

        protected bool TryGetConfiguration<TConfiguration>(IUser user, out TConfiguration configuration)
            where TConfiguration: TwoFactorConfiguration
        {
            configuration = user.GetTwoFactorConfiguration<TConfiguration>(Identifier);
            if (configuration == null)
            {
                Log.Warn(string.Format("Two-Factor: {0} User: {1} is not configured for two factor authentication", Name, user.UserName));
                return false;
            }
            if (configuration.Disabled)
            {
                Log.Warn(string.Format("Two-Factor: {0} User: {1} - Provider is disabled for this user", Name, user.UserName));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same checks as the user overload, but the warnings name the policy instead of the user.
        /// </summary>
        protected bool TryGetConfiguration<TConfiguration>(IUserPolicy policy, out TConfiguration configuration)
            where TConfiguration: TwoFactorPolicyConfiguration
        {
            configuration = policy.GetTwoFactorConfiguration<TConfiguration>(Identifier);
            if (configuration == null)
            {
                Log.Warn(string.Format("Two-Factor: {0} Policy: {1} is not configured for two factor authentication", Name, policy.Name));
                return false;
            }
            if (configuration.Disabled)
            {
                Log.Warn(string.Format("Two-Factor: {0} Policy: {1} - Provider is disabled for this policy", Name, policy.Name));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The default does nothing, for providers that have nothing to send.
        /// </summary>
        public virtual void SendNotification(Guid userId)
        {
        }
    }
}
