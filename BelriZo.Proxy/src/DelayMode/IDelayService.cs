/*
 * Decides, given the proxy data, whether to intercept a session's request for delay.
 */
using Fiddler;
using BelriZo.Business.Data;

namespace BelriZo.Proxy.DelayMode
{
	public interface IDelayService
	{
		bool InterceptRequest(Session session, IProxyData proxyData);
	}
}
