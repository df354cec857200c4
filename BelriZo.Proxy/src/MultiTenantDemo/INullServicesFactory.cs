/*
 * Builds an IProxyServices set from SSH and HTTP proxy statuses.
 */
using BelriZo.Proxy.Startup;

namespace BelriZo.Proxy.MultiTenantDemo
{
	public interface INullServicesFactory
	{
		IProxyServices GetNullServices(ProxyStatus sshStatus, ProxyStatus httpStatus);
	}
}
