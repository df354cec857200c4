/*
 * Declares Start, Stop, and an on-demand close of expired proxies.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IExpiryPoller
    {
        void Start();
        void Stop();

        void CloseExpiredProxies();
    }
}
