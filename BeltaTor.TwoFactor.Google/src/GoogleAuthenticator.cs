/*
 * Verifies time-based one-time codes for a user and builds the otpauth enrollment URI, acting as
 * the two-factor provider registered under a fixed key. Verify checks its arguments, normalizes
 * and parses the code, loads the user's account configuration and the policy's configuration, then
 * validates the code against the decoded Base32 secret.
 */
using Pleasant.Core;
using Pleasant.Extensions;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Security;
using Pleasant.Logging;
using System;

namespace BeltaTor.TwoFactor.Google
{
    public class GoogleAuthenticator : TwoFactorProvider
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both configuration classes pass this key to their base constructors, and it is the key
        /// used to look up a user's stored configuration.
        /// </summary>
        public const string ProviderKey = "google-authenticator";

        #region TwoFactorProvider implementation
        public override string Identifier
        {
            get { return ProviderKey; }
        }

        public override string Name
        {
            get { return "Google Authenticator"; }
        }

        public override string Description
        {
            get { return BeltaTor_TwoFactor_Google_Resources.Description; }
        }

        public override bool SupportsEnrollment
        {
            get { return true; }
        }

        public override bool Verify(IUser user, IUserPolicy policy, string token)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            if (String.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException("token");
            }

            // Spaces are stripped first, so a code typed as "123 456" parses as 123456.
            token = token.Replace(" ", "");
            int parsedToken;
            if (!int.TryParse(token, out parsedToken))
            {
                Log.Info(String.Format("Two-Factor: {0} - Failed to parse token ({1}) as integer", Name, token));
                return false;
            }

            GoogleAuthenticatorAccountConfiguration accountConfiguration;
            // Missing configuration on either the user or the policy counts as a failed
            // verification rather than an error.
            if (!TryGetConfiguration(user, out accountConfiguration))
            {
                return false;
            }

            GoogleAuthenticatorPolicyConfiguration configuration;
            if (!TryGetConfiguration(policy, out configuration))
            {
                return false;
            }

            byte[] key = Base32.Base32Encoder.Decode(accountConfiguration.Secret);
            if (!Rfc6238Service.ValidateCode(new Security.SecurityToken(key), parsedToken, new Security.Rfc6238Options()))
            {
                Log.Info(String.Format("Two-Factor: {0} User: {1} - Invalid Security Token", Name, user.UserName));
                return false;
            }
            return true;
        }
        #endregion

        public static string GenerateUri(string issuer, string userName, string secret)
        {
            return String.Format("otpauth://totp/{0}:{1}?secret={2}&issuer={0}",
                Uri.EscapeDataString(issuer),
                Uri.EscapeDataString(userName),
                secret.Trim(new char[] { '=' }));
        }
    }
}
