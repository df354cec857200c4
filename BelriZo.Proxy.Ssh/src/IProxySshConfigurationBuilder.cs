/*
 * Declares the contract that turns stored user settings into the configuration the SSH proxy runs
 * with.
 */
using BelriZo.Business;
using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.Ssh
{
    [Injectable(InjectableCardinality.ExactlyOne)]
    public interface IProxySshConfigurationBuilder
    {
        IProxySshConfiguration Build(UserSettings settings);
    }
}
