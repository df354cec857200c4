/*
 * Holds the registered two-factor providers keyed by Identifier and reports each provider's status
 * for a user under a policy. The public overloads take base interfaces and convert them to TUser
 * and TPolicy with EntityConverter. The overload that takes a configuration first resolves the
 * user's applied TPolicy. Every path ends in the protected GetProvidersFor(TUser, TPolicy), which
 * joins the policy's provider settings with the user's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pleasant.Extensions;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.TwoFactor
{
    [Injectable(InjectableCardinality.OptionalMultiple)]
    public class TwoFactorProviderList<TUser, TPolicy>
        : ITwoFactorProviderList
        where TUser : class, IUser
        where TPolicy : class, IUserPolicy
    {
        protected IDictionary<string, ITwoFactorProvider> TwoFactorProviders { get; private set; }

        public TwoFactorProviderList(IEnumerable<ITwoFactorProvider> twoFactorProviders)
        {
            if (twoFactorProviders == null)
                throw new ArgumentNullException("twoFactorProviders");

            // ToDictionary throws ArgumentException if two providers share an Identifier, so
            // construction fails on duplicates.
            TwoFactorProviders = twoFactorProviders.ToDictionary(x => x.Identifier);
        }

        #region IEnumerable<ITwoFactorProvider> Members

        /// <summary>
        /// Yields the dictionary's values, whose order Dictionary does not specify.
        /// </summary>
        public IEnumerator<ITwoFactorProvider> GetEnumerator()
        {
            return TwoFactorProviders.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Both arguments are required; after conversion it continues on the same path as the
        /// configuration overload, minus the policy lookup.
        /// </summary>
        public IEnumerable<TwoFactorProviderStatus> GetProvidersFor(IUser user, IUserPolicy policy)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (policy == null)
                throw new ArgumentNullException("policy");

            // leverage EntityConverter to convert to required types
            var user2 = EntityConverter.Convert<TUser>(user);
            var policy2 = EntityConverter.Convert<TPolicy>(policy);
            return GetProvidersFor(user2, policy2);
        }

        public ITwoFactorProvider this[string provider]
        {
            get { return TwoFactorProviders.GetOrDefault(provider); }
        }

        public int Count
        {
            get { return TwoFactorProviders.Count; }
        }

        #region ITwoFactorProviderList Members

        /// <summary>
        /// Converts only the user; the policy is resolved from the configuration in the protected
        /// overload.
        /// </summary>
        public virtual IEnumerable<TwoFactorProviderStatus> GetProvidersFor(IUser user, IIdentityConfiguration configuration)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            var user2 = EntityConverter.Convert<TUser>(user);
            return GetProvidersFor(user2, configuration);
        }

        #endregion

        protected virtual IEnumerable<TwoFactorProviderStatus> GetProvidersFor(TUser user, IIdentityConfiguration configuration)
        {
            var policy = user.GetAppliedPolicy<TPolicy>(configuration);
            return GetProvidersFor(user, policy);
        }

        /// <summary>
        /// Keeps only policy entries that are enabled and name a registered provider, e.g. a policy
        /// listing "sms" and "app" with only "app" registered yields one status.
        /// </summary>
        protected virtual IEnumerable<TwoFactorProviderStatus> GetProvidersFor(TUser user, TPolicy policy)
        {
            // Get the list of providers that are both registered and enabled by the policy as potential ones to use for the user
            var policyProviders = policy.GetTwoFactorConfigurations()
                .Where(x => !x.Disabled && TwoFactorProviders.ContainsKey(x.Provider))
                .ToList();

            return policyProviders.Select(x =>
            {
                // The key is always found here because the filter above kept only registered
                // providers.
                var provider = TwoFactorProviders[x.Provider];

                // SingleOrDefault throws InvalidOperationException if the user has two
                // configurations for the same provider.
                var userConfig = user.GetTwoFactorConfigurations().SingleOrDefault(y => y.Provider == x.Provider);
                // isEnabled needs a user configuration that is not disabled; allowEnrollment needs
                // both the policy and the provider to allow it; isDefault compares the user's
                // default provider name with this entry.
                return new TwoFactorProviderStatus(provider,
                    provider.IsConfigured(user, policy),
                    isEnabled: userConfig != null && !userConfig.Disabled,
                    allowSelfConfig: x.AllowAccountConfigure,
                    isDefault: user.Info.TwoFactorDefaultProvider == x.Provider,
                    allowEnrollment: x.AllowEnrollment && provider.SupportsEnrollment);
            })
            .ToList(); // force eval here, since finding the user configuration isn't worth leaving lazily executed
        }
    }
}
