/*
 * Two-factor provider that checks a YubiKey one-time password against Yubico validation servers
 * through YubicoDotNetClient. Verify requires a YubiKeyAccountConfiguration on the user and a
 * YubiKeyPolicyConfiguration on the policy. It then matches the password's public prefix to the
 * stored KeyIdentity locally, before contacting any server. The client is set up from the policy's
 * client id, optional API key and optional server list, and any non-Ok response or exception
 * yields false.
 */
using System;
using System.Linq;
using BeltaTor.Localization;
using BeltaTor.Model;
using Pleasant.Logging;
using YubicoDotNetClient;

namespace BeltaTor.TwoFactor.YubiKey.Remote
{
    public class YubiKey
        : TwoFactorProvider
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// YubiKeyAccountConfiguration and YubiKeyPolicyConfiguration also pass this value as their
        /// provider key.
        /// </summary>
        public const string ProviderKey = "yubikey";

        #region Properties

        public override string Identifier
        {
            get { return ProviderKey; }
        }

        public override string Name
        {
            get { return "YubiKey"; }
        }

        public override string Description
        {
            get
            {
                return BeltaTor_TwoFactor_YubiKey_Resources.RemoteDescription;
            }
        }

        /// <summary>
        /// Always false, so enrollment through this provider is not offered.
        /// </summary>
        public override bool SupportsEnrollment
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Verify a One Time Password against a YubiKey Validation Server
        /// </summary>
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

            YubiKeyAccountConfiguration accountConfig;
            // A failed configuration lookup on either side returns false without logging, while
            // null arguments or an empty token throw instead.
            if (!this.TryGetConfiguration(user, out accountConfig))
            {
                return false;
            }
            YubiKeyPolicyConfiguration policyConfig;
            if (!this.TryGetConfiguration(policy, out policyConfig))
            {
                return false;
            }

            // We can check the identity assuming theres at least enough digits for a token
            if (token.Length <= 32)
            {
                Log.Info(String.Format("Two-Factor: {0} User: {1} - Supplied One Time Password too short", this.Name, user.UserName));
                return false;
            }

            // For a 44-character token the first 12 characters form the identity. They are
            // compared ordinally and case-sensitively with the stored KeyIdentity.
            var providedKeyIdentiy = token.Substring(0, token.Length - 32);

            if (accountConfig.KeyIdentity != providedKeyIdentiy)
            {
                Log.Info(String.Format("Two-Factor: {0} User: {1} - Supplied One Time Password Identity does not match user", this.Name, user.UserName));
                return false;
            }

            YubicoClient clientServer;
            YubicoDotNetClient.IYubicoResponse verificationResult;

            try
            {
                clientServer = new YubicoClient(policyConfig.ClientId);

                // A null or empty API key skips SetApiKey.
                if (!String.IsNullOrEmpty(policyConfig.ApiKey))
                {
                    clientServer.SetApiKey(policyConfig.ApiKey);
                }

                // ServerUrls is an empty array rather than null when none were configured, so with
                // no URLs SetUrls is not called.
                if (policyConfig.ServerUrls.Any())
                {
                    clientServer.SetUrls(policyConfig.ServerUrls);
                }

                // Each request gets a fresh nonce of 32 hex digits from the GUID "N" format.
                clientServer.SetNonce(Guid.NewGuid().ToString("N"));

                verificationResult = clientServer.Verify(token);

                if (verificationResult.Status != YubicoResponseStatus.Ok)
                {
                    Log.Info(String.Format("Two-Factor: {0} User: {1} - Server rejected OTP with error:{2}", this.Name, user.UserName, verificationResult.Status));
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Client or network failures are logged together with the exception and count as a
                // failed verification instead of propagating.
                Log.Info(String.Format("Two-Factor: {0} User: {1} - YubiKey remote server client error", this.Name, user.UserName), ex);
                return false;
            }

            return true;
        }

        #endregion
    }
}
