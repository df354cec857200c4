/*
 * Decides whether a tenant host has expired by reading its stored tenant record. A host with no
 * record counts as not expired. Otherwise the host has expired when its creation time falls before
 * the cutoff from MultiTenantBusinessLayer.ExpiryCutoff.
 */
using BelriZo.MultiTenantDemo.Data;

namespace BelriZo.MultiTenantDemo
{
    public class ExpiryVerifier : IExpiryVerifier
    {
        private readonly IMultiTenantBusinessLayer _multiTenantBusinessLayer;

        public ExpiryVerifier(IMultiTenantBusinessLayer multiTenantBusinessLayer)
        {
            _multiTenantBusinessLayer = multiTenantBusinessLayer;
        }

        public bool IsExpired(string host)
        {
            MultiTenantInfo info = _multiTenantBusinessLayer.ReadMultiTenantInfo(host);
            if(info == null) return false;
            // The comparison is strict: a host created exactly at the cutoff is not expired.
            return info.Created.Value < MultiTenantBusinessLayer.ExpiryCutoff();
        }
    }
}
