/*
 * Read-only result of TwoFactorProviderList describing one provider for one user. It records
 * whether the provider is configured, enabled, self-configurable, the default and open to
 * enrollment; all values are fixed at construction.
 */
using System;

namespace BeltaTor.TwoFactor
{
    public sealed class TwoFactorProviderStatus
    {
        public ITwoFactorProvider Provider
        {
            get;
            private set;
        }

        public bool IsConfigured
        {
            get;
            private set;
        }

        public bool IsEnabled
        {
            get;
            private set;
        }

        public bool AllowSelfConfig
        {
            get;
            private set;
        }

        public bool AllowEnrollment
        {
            get;
            private set;
        }

        public bool IsDefault
        {
            get;
            private set;
        }

        /// <summary>
        /// Only the provider is checked for null. isDefault comes before allowEnrollment here,
        /// unlike the property order, so callers passing arguments by position must follow this
        /// order.
        /// </summary>
        public TwoFactorProviderStatus(ITwoFactorProvider provider, bool isConfigured, bool isEnabled, bool allowSelfConfig, bool isDefault, bool allowEnrollment)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            Provider = provider;
            IsConfigured = isConfigured;
            IsEnabled = isEnabled;
            AllowSelfConfig = allowSelfConfig;
            IsDefault = isDefault;
            AllowEnrollment = allowEnrollment;
        }
    }
}
