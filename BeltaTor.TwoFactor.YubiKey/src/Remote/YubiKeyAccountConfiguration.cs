/*
 * Holds the YubiKey identity string stored on an account for the remote provider, keyed by
 * YubiKey.ProviderKey. YubiKey.Verify compares it with the prefix of each submitted password. The
 * single constructor serves both code and JSON, and equality covers the base fields plus
 * KeyIdentity.
 */
using Newtonsoft.Json;
using System;

namespace BeltaTor.TwoFactor.YubiKey.Remote
{
    public class YubiKeyAccountConfiguration
        : TwoFactorConfiguration
    {

        public string KeyIdentity
        {
            get;
            private set;
        }

        [JsonConstructor]
        internal YubiKeyAccountConfiguration(string keyIdentity, bool disabled = false)
            : base(YubiKey.ProviderKey, disabled)
        {
            // Null is rejected here but an empty string is accepted;
            // YubiKeyPolicyConfiguration.Create rejects empty strings before calling.
            if (keyIdentity == null)
            {
                throw new ArgumentNullException("keyIdentity");
            }

            this.KeyIdentity = keyIdentity;
        }

        #region Overrides

        public override bool Equals(Object obj)
        {
            var configuration = obj as YubiKeyAccountConfiguration;
            if (configuration == null)
            {
                return false;
            }

            return base.Equals(obj)
                && Pleasant.Core.Op.Equals(this, obj, x => x.KeyIdentity);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Pleasant.Core.Op.GetHashCode(this.KeyIdentity);
        }

        public override string ToString()
        {
            return base.ToString() + Environment.NewLine
                + string.Format("KeyIdentity: {0}", KeyIdentity);
        }

        #endregion
    }
}
