/*
 * Stores one account's settings for the embedded YubiKey check under the provider key
 * "yubikey-embedded": the key identity, the AES key, the internal id, and the session counter, use
 * counter and timestamp last seen. Every property has a private setter, so values change only by
 * building a new instance. The policy's Create uses the short constructor, JSON deserialization
 * uses the full one, and UpdateCounters returns a fresh copy that carries a decoded YubiOTPToken's
 * counters. Equality and hashing cover the base fields plus all six properties, so a copy with new
 * counters is not equal to the old one.
 */
using Newtonsoft.Json;
using BeltaTor.Localization;
using System;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    public class YubiKeyEmbeddedAccountConfiguration
        : TwoFactorConfiguration
    {

        public string KeyIdentity
        {
            get;
            private set;
        }

        public string EncryptionKey
        {
            get;
            private set;
        }

        public string InternalId
        {
            get;
            private set;
        }

        public int SessionCounter
        {
            get;
            private set;
        }

        public short UseCounter
        {
            get;
            private set;
        }

        public int Timestamp
        {
            get;
            private set;
        }

        internal YubiKeyEmbeddedAccountConfiguration(string keyIdentity, string encryptionKey, string internalId, bool disabled = false)
            : base("yubikey-embedded", disabled)
        {

            this.KeyIdentity = keyIdentity;
            this.EncryptionKey = encryptionKey;
            this.InternalId = internalId;
            // -1 is below every counter a decoded token can carry, because YubiOTPToken's counters
            // are unsigned. A new configuration therefore compares lower than any first token.
            this.SessionCounter = -1;
            this.UseCounter = -1;
            this.Timestamp = -1;
        }

        /// <summary>
        /// Newtonsoft.Json picks this constructor and matches JSON properties to its parameters by
        /// name, so the persisted counters survive a round trip.
        /// </summary>
        [JsonConstructor]
        internal YubiKeyEmbeddedAccountConfiguration(bool disabled, string keyIdentity, string encryptionKey, string internalId, int sessionCounter, short useCounter, int timestamp)
            : base("yubikey-embedded", disabled)
        {

            this.KeyIdentity = keyIdentity;
            this.EncryptionKey = encryptionKey;
            this.InternalId = internalId;
            this.SessionCounter = sessionCounter;
            this.UseCounter = useCounter;
            this.Timestamp = timestamp;
        }


        /// <summary>
        /// Returns a new configuration and leaves this one unchanged, keeping Disabled, identity,
        /// key and internal id. The first two casts lose nothing, since a UInt16 fits in int and a
        /// byte fits in short.
        /// </summary>
        internal YubiKeyEmbeddedAccountConfiguration UpdateCounters(YubiOTPToken token)
        {
            return new YubiKeyEmbeddedAccountConfiguration(this.Disabled, this.KeyIdentity, this.EncryptionKey, this.InternalId, (int)token.SessionCounter, (short)token.UseCounter, (int)token.Timestamp);
        }

        #region Overrides

        public override bool Equals(Object obj)
        {
            var configuration = obj as YubiKeyEmbeddedAccountConfiguration;
            if (configuration == null)
            {
                return false;
            }

            return base.Equals(obj)
                && Pleasant.Core.Op.Equals(this, obj, x => x.KeyIdentity, x => x.EncryptionKey, x => x.InternalId, x => x.SessionCounter, x => x.UseCounter, x => x.Timestamp);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Pleasant.Core.Op.GetHashCode(this.KeyIdentity, this.EncryptionKey, this.InternalId, this.SessionCounter, this.UseCounter, this.Timestamp);
        }

        /// <summary>
        /// Lists every stored property except EncryptionKey.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Environment.NewLine
                + string.Format("KeyIdentity: {0}", this.KeyIdentity) + Environment.NewLine
                + string.Format("InternalId: {0}", this.InternalId) + Environment.NewLine
                + string.Format("SessionCounter: {0}", this.SessionCounter) + Environment.NewLine
                + string.Format("UseCounter: {0}", this.UseCounter) + Environment.NewLine
                + string.Format("Timestamp: {0}", this.Timestamp);
        }

        #endregion
    }
}
