/*
 * Base record for one provider's two-factor settings: a provider identifier and a disabled flag,
 * both set once in the constructor behind private setters. Equality, hashing and the text form are
 * built from these two values only, and subclasses extend each of them with their own fields.
 */
using Pleasant.Core;
using System;

namespace BeltaTor.TwoFactor
{
    public abstract class TwoFactorConfiguration
    {
        public string Provider { get; private set; }
        public bool Disabled { get; private set; }

        protected TwoFactorConfiguration(string provider, bool disabled = false)
        {
            // Null or empty providers are rejected because the hydrator and provider classes find
            // configurations by this identifier.
            if (string.IsNullOrEmpty(provider)) throw new ArgumentNullException("provider");
            Provider = provider;
            Disabled = disabled;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TwoFactorConfiguration;
            if (other != null)
            {
                return Op.Equals(
                    this,
                    other,
                    x => x.Provider,
                    x => x.Disabled);
            }
            return false;
        }
        public override int GetHashCode()
        {
            return (Provider ?? string.Empty).GetHashCode() ^ Disabled.GetHashCode();
        }
        public override string ToString()
        {
            return string.Format("Provider: {0}\nDisabled: {1}",
                Provider,
                Disabled);
        }
    }
}
