/*
 * Stores a list of two-factor configurations as serialized text, read and written through the
 * getter and setter delegates given to the base hydrator. Each lookup or write first refreshes the
 * cached list from that text. A write then replaces any entry for the same provider, compared
 * without regard to case, and pushes the whole list back.
 */
using Pleasant.Extensions;
using BeltaTor.Model;
using System;
using System.Linq;

namespace BeltaTor.TwoFactor
{
    public class TwoFactorConfigurationHydrator : SerializedDataHydrator<TwoFactorConfiguration>
    {
        public TwoFactorConfigurationHydrator(Func<string> serializedDataGetter, Action<string> serializedDataSetter)
            : base(serializedDataGetter, serializedDataSetter)
        {
        }

        public virtual TConfig GetConfiguration<TConfig>(string provider)
            where TConfig : TwoFactorConfiguration
        {
            if (string.IsNullOrEmpty(provider)) throw new ArgumentNullException("provider");
            RefreshCache();
            // Returns null when nothing matches. Two entries for one provider make SingleOrDefault
            // throw, and an entry of another configuration type makes the cast throw.
            return (TConfig)CachedData
                .SingleOrDefault(c => string.Equals(c.Provider, provider, StringComparison.InvariantCultureIgnoreCase));
        }

        public virtual void SetConfiguration<TConfig>(TConfig config)
            where TConfig : TwoFactorConfiguration
        {
            if (config == null) throw new ArgumentNullException("config");

            RefreshCache();
            CachedData.RemoveMatching(c => string.Equals(c.Provider, config.Provider, StringComparison.InvariantCultureIgnoreCase));
            CachedData.Add(config);
            UpdateSerialzedData();
        }
    }
}
