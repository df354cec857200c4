/*
 * Hands out a free port; ProxyCreator treats -1 as none available.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IPortAllocator
    {
        int GetAvailablePort();
    }
}
