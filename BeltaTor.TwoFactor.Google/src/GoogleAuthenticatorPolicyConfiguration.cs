/*
 * Carries policy-level settings for this provider and acts as the factory for account
 * configurations. Create issues a new account configuration with a given or freshly generated
 * secret. Update copies an existing secret with a new disabled flag. GenerateUri builds the
 * enrollment URI from the stored Issuer and a user's saved secret. Create and Update both refuse
 * to run while the policy is disabled, and when self-service is turned off they require the
 * current principal to hold the user-administration permission.
 */
using Newtonsoft.Json;
using Pleasant.Authorization;
using Pleasant.Core;
using Pleasant.Extensions;
using BeltaTor.Localization;
using BeltaTor.Model;
using System;
using System.Security.Claims;
using System.Security.Principal;

namespace BeltaTor.TwoFactor.Google
{
    public class GoogleAuthenticatorPolicyConfiguration : TwoFactorPolicyConfiguration
    {
        [JsonConstructor]
        public GoogleAuthenticatorPolicyConfiguration(string issuer, bool allowAccountConfigure = true, bool allowAccountDisable = true, bool disabled = false, bool allowEnrollment = true)
            : base(GoogleAuthenticator.ProviderKey, disabled, allowAccountConfigure, allowAccountDisable, allowEnrollment)
        {
            Issuer = issuer;
        }

        public GoogleAuthenticatorAccountConfiguration Create(string secret = null)
        {
            if (Disabled)
            {
                throw new IdentityOperationException(BeltaTor_TwoFactor_Google_Resources.NotEnabled);
            }

            ClaimsPrincipal user = ClaimsPrincipal.Current;
            // The administrator check applies only when both account configuration and enrollment
            // are disallowed. If either is allowed, any caller may create a configuration,
            // including one with a null principal.
            if (!AllowAccountConfigure && !AllowEnrollment)
            {
                if (user == null || !user.HasPermission(new AdministerUsersPermission()))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_Google_Resources.SelfConfigDisabled);
                }
            }

            // When no secret is supplied, 16 random bytes (128 bits) are Base32-encoded.
            secret = secret ?? Base32.Base32Encoder.Encode(CoreRandom.GetBytes(16));
            return new GoogleAuthenticatorAccountConfiguration(secret, false);
        }

        public GoogleAuthenticatorAccountConfiguration Update(GoogleAuthenticatorAccountConfiguration configuration, bool disabled)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            if (Disabled)
            {
                throw new IdentityOperationException(BeltaTor_TwoFactor_Google_Resources.NotEnabled);
            }

            ClaimsPrincipal user = ClaimsPrincipal.Current;
            // Only AllowAccountDisable gates Update, even when the call re-enables the account.
            if (!AllowAccountDisable)
            {
                if (user == null || !user.HasPermission(new AdministerUsersPermission()))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_Google_Resources.SelfConfigDisabled);
                }
            }

            // The secret is kept unchanged and only the disabled flag differs; the result is a new
            // instance.
            return new GoogleAuthenticatorAccountConfiguration(configuration.Secret, disabled);
        }

        public string GenerateUri(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            GoogleAuthenticatorAccountConfiguration config = user.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(GoogleAuthenticator.ProviderKey);
            // A user with no stored configuration for this provider gets null instead of an
            // exception.
            if (config == null)
            {
                return null;
            }

            return GoogleAuthenticator.GenerateUri(Issuer, user.UserName, config.Secret);
        }

        #region Pleasant boilerplate code
        public string Issuer { get; private set; }

        public override bool Equals(object obj)
        {
            GoogleAuthenticatorPolicyConfiguration item = obj as GoogleAuthenticatorPolicyConfiguration;
            return item != null && base.Equals(obj) && Op.Equals(this, obj, x => x.Issuer);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Op.GetHashCode(Issuer);
        }
        public override string ToString()
        {
            return base.ToString() + Environment.NewLine + String.Format("Issuer: {0}", Issuer);
        }
        #endregion
    }
}
