/*
 * Policy for the remote YubiKey provider, carrying the Yubico client id, optional API key and
 * validation server URLs that YubiKey.Verify uses. It also holds the flags that decide whether
 * accounts may configure or disable the provider themselves. Create and Update produce new
 * YubiKeyAccountConfiguration values and refuse while the policy is Disabled. Where a flag forbids
 * self-service, they require ClaimsPrincipal.Current to hold a fixed permission, checked through
 * HasPermission. Properties have private setters, so a policy changes only by constructing a new
 * one, which is also how Newtonsoft.Json builds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Newtonsoft.Json;
using Pleasant.Extensions;
using BeltaTor.Localization;

namespace BeltaTor.TwoFactor.YubiKey.Remote
{
    public class YubiKeyPolicyConfiguration
        : TwoFactorPolicyConfiguration
    {

        /// <summary>
        /// URLs of YubiKey Validation servers to use. Array copy semantics are undertaken.
        /// </summary>
        public string[] ServerUrls
        {
            get
            {
                return _serverUrls;
            }
            // Copies the given array, so later writes to the caller's array do not reach the
            // policy. It turns null into an empty array, so Verify, Equals and ToString never see
            // null.
            private set
            {
                if (value != null)
                {
                    _serverUrls = new string[value.Length];
                    value.CopyTo(_serverUrls, 0);
                }
                else
                {
                    _serverUrls = new string[0];
                }
            }
        }
        private string[] _serverUrls;

        public string ClientId
        {
            get;
            private set;
        }

        public string ApiKey
        {
            get;
            private set;
        }

        [JsonConstructor]
        public YubiKeyPolicyConfiguration(string clientId, string apiKey = null, string[] serverUrls = null, bool allowAccountConfigure = true, bool allowAccountDisable = true, bool disabled = false)
            : base(YubiKey.ProviderKey, disabled, allowAccountConfigure, allowAccountDisable)
        {
            // The client id is required; the API key and server URLs may be left out.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException("clientId");
            }
            // Assigning through the property applies the copy and the null handling.
            this.ServerUrls = serverUrls;
            this.ClientId = clientId;
            this.ApiKey = apiKey;
        }

        /// <summary>
        /// Generate an account configuration based on the policy.
        /// WIll throw exceptions if the account is not permitted to acquire such configuration
        /// </summary>
        public YubiKeyAccountConfiguration Create(string keyIdentity)
        {
            if (string.IsNullOrEmpty(keyIdentity))
            {
                throw new ArgumentNullException("keyIdentity");
            }
            if (this.Disabled)
            {
                throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.NotEnabled);
            }


            var current = ClaimsPrincipal.Current;

            // A null current principal counts as lacking the permission.
            if (!this.AllowAccountConfigure)
            {
                if (current == null
                    || !current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.SelfConfigDisabled);
                }
            }

            // The new configuration starts enabled, because disabled defaults to false.
            return new YubiKeyAccountConfiguration(keyIdentity);
        }

        public YubiKeyAccountConfiguration Update(YubiKeyAccountConfiguration configuration, string keyIdentity = null, bool? disabled = null)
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

            // When self-configuration is off, every update needs the permission, even one that
            // only changes disabled.
            if (!this.AllowAccountConfigure)
            {
                if (current == null
                    || !current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.SelfConfigDisabled);
                }
            }

            // Applies only to a real change of the flag. With configuration.Disabled false,
            // passing false or null skips the check. Passing true needs the permission when
            // AllowAccountDisable is off, and otherwise fails with the AdminEnableDisable message.
            if (!this.AllowAccountDisable && disabled != null && (disabled != configuration.Disabled))
            {
                if (current == null
                    || !current.HasPermission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3"))
                {
                    throw new IdentityOperationException(BeltaTor_TwoFactor_YubiKey_Resources.AdminEnableDisable);
                }
            }

            // A null or empty keyIdentity keeps the stored one, and a null disabled keeps the
            // stored flag.
            return new YubiKeyAccountConfiguration(
                string.IsNullOrEmpty(keyIdentity) ? configuration.KeyIdentity : keyIdentity,
                disabled ?? configuration.Disabled);
        }

        #region Overrides

        public override bool Equals(Object obj)
        {
            var configuration = obj as YubiKeyPolicyConfiguration;
            if (configuration == null)
            {
                return false;
            }

            // The URL lists must match element by element and in order; ClientId and ApiKey are
            // compared through Op.Equals.
            return base.Equals(obj)
                && this.ServerUrls.SequenceEqual(configuration.ServerUrls)
                && Pleasant.Core.Op.Equals(this, obj, x => x.ClientId, x => x.ApiKey);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Pleasant.Core.Op.GetHashCode(this.ServerUrls, this.ClientId, this.ApiKey);
        }

        public override string ToString()
        {
            return base.ToString() + Environment.NewLine
                + string.Format("ServerUrls: {0}", this.ServerUrls.StringJoin(",")) + Environment.NewLine
                + string.Format("ClientId: {0}", ClientId) + Environment.NewLine
                + string.Format("ApiKey: {0}", ApiKey);
        }

        #endregion
    }
}
