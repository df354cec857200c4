/*
 * Answers whether a host has expired, before a proxy is opened on demand.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IExpiryVerifier
    {
        bool IsExpired(string host);
    }
}
