/*
 * Declares three session steps: an early redirect check, authenticating a request into proxy data,
 * and restoring post data.
 */
using Fiddler;
using BelriZo.Business.Data;

namespace BelriZo.Proxy.Authentication
{
	public interface IAuthenticator
	{
		bool EarlyRedirectFilter(Session session);
		IProxyData AuthenticateRequest(Session session);
		void RestorePostData(Session session, IProxyData proxyData);
	}
}
