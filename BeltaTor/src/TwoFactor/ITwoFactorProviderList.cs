using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.TwoFactor
{
    /// <summary>
    /// The list is itself injectable, so callers get one view over every registered provider.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface ITwoFactorProviderList : IReadOnlyCollection<ITwoFactorProvider>
    {
        /// <summary>
        /// Retrieves a list of two factor providers that can be used by a given
        /// user/policy from the injected list of all providers
        /// </summary>
        IEnumerable<TwoFactorProviderStatus> GetProvidersFor(IUser user, IIdentityConfiguration configuration);
        /// <summary>
        /// This overload lets a caller pass the policy directly instead of resolving it from the
        /// configuration.
        /// </summary>
        IEnumerable<TwoFactorProviderStatus> GetProvidersFor(IUser user, IUserPolicy policy);

        /// <summary>
        /// Resolves a provider from an identifier.
        /// </summary>
        ITwoFactorProvider this[string provider] { get; }
    }
}
