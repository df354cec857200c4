/*
 * Exposes a DatabaseEngine and starts it with a host string.
 */
using MelveTec;

namespace BelriZo.Proxy.MultiTenantDemo
{
	public interface IDatabaseEngineService
	{
		DatabaseEngine DatabaseEngine { get; }
		void Start(string host);
	}
}
