/*
 * Supplies a single read-only string key.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IKeySource
    {
        string Key { get; }
    }
}
