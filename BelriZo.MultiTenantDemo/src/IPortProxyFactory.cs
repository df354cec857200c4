/*
 * Creates a port proxy; callers then call Open with a host.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IPortProxyFactory
    {
        IPortProxy CreatePortProxy();
    }
}
