/*
 * Supplies the tenant key used to choose per-tenant registries. In multi-tenant demo mode the key
 * is the ambient "Host" value, or an empty string when no host is set. Outside that mode the key
 * is always an empty string.
 */
using BelriZo.Business.Data;
using Pleasant.Context;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{

    public class MultiTenantHostKeySource : IKeySource
    {
        private IAmbientContext _ambientContext;

        public MultiTenantHostKeySource(IAmbientContext ambientContext)
        {
            _ambientContext = ambientContext;
        }

        public string Key
        {
            get
            {
                // The ?? operator binds tighter than ?:, so a missing host gives an empty string
                // only inside demo mode.
                return PasswordServerActivation.IsMultiTenantDemo ? (string)_ambientContext["Host"] ?? string.Empty : string.Empty;
            }
        }
    }
}
