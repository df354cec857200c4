/*
 * Policy for the embedded YubiKey check that builds and edits YubiKeyEmbeddedAccountConfiguration
 * values under the key "yubikey-embedded". Create and Update both refuse to work while the policy
 * is Disabled. They then consult ClaimsPrincipal.Current and a fixed permission string through
 * HasPermission to decide whether the caller may set key material. Both return new account
 * configurations and never change the one passed in.
 */
using System;
using System.Security.Claims;
using Newtonsoft.Json;
using Pleasant.Extensions;
using BeltaTor.Localization;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    public class YubiKeyEmbeddedPolicyConfiguration
        : TwoFactorPolicyConfiguration
    {

        /// <summary>
        /// The third base argument is the literal false, in the slot where the remote policy passes
        /// allowAccountConfigure. Only disabled and allowAccountDisable come from the caller or
        /// from JSON.
        /// </summary>
        [JsonConstructor]
        public YubiKeyEmbeddedPolicyConfiguration(bool disabled = false, bool allowAccountDisable = false)
            : base("yubikey-embedded", disabled, false, allowAccountDisable)
        {

        }

        public YubiKeyEmbeddedAccountConfiguration Create(string keyIdentity, string encryptionKey, string internalId)
        {
            // An empty string is rejected the same way as null, each with an ArgumentNullException
            // naming the parameter.
            if (string.IsNullOrEmpty(keyIdentity))
            {
                throw new ArgumentNullException("keyIdentity");
            }
            if (string.IsNullOrEmpty(encryptionKey))
            {
                throw new ArgumentNullException("encryptionKey");
            }
            if (string.IsNullOrEmpty(internalId))
            {
                throw new ArgumentNullException("internalId");
            }
            if (this.Disabled)
            {
                throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.NotEnabled);
            }

            var current = ClaimsPrincipal.Current;

            // When account self-configuration is off, only a current principal holding the
            // permission may create a configuration. A missing principal counts as lacking it.
            if (!this.AllowAccountConfigure)
            {
                if (current == null
                    || !current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.SelfConfigDisabled);
                }
            }

            // The short constructor starts all three counters at -1.
            return new YubiKeyEmbeddedAccountConfiguration(keyIdentity, encryptionKey, internalId);
        }

        public YubiKeyEmbeddedAccountConfiguration Update(YubiKeyEmbeddedAccountConfiguration configuration, string keyIdentity = null, string encryptionKey = null, string internalId = null, bool? disabled = null)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (this.Disabled)
            {
                throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.NotEnabled);
            }

            var current = ClaimsPrincipal.Current;

            // Gated by AllowAccountDisable: when that flag is false, any update needs a current
            // principal with the permission.
            if (!this.AllowAccountDisable)
            {
                if (current == null || !current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.SelfConfigDisabled);
                }
            }

            // A caller without the permission may still send disabled. Passing any non-null key
            // field, even an empty string, throws.
            if (!current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
            {
                if (keyIdentity != null || encryptionKey != null || internalId != null)
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.SelfConfigDisabled);
                }
            }

            // Null or empty key fields keep the stored values, and a null disabled keeps the
            // stored flag; for example, internalId "" keeps configuration.InternalId. The three
            // counters are copied unchanged, so the last seen counters carry over even when key
            // material changes.
            return new YubiKeyEmbeddedAccountConfiguration(
                disabled ?? configuration.Disabled,
                string.IsNullOrEmpty(keyIdentity) ? configuration.KeyIdentity : keyIdentity,
                string.IsNullOrEmpty(encryptionKey) ? configuration.EncryptionKey : encryptionKey,
                string.IsNullOrEmpty(internalId) ? configuration.InternalId : internalId,
                configuration.SessionCounter,
                configuration.UseCounter,
                configuration.Timestamp);
        }
    }
}
