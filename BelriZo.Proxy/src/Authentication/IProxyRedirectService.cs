/*
 * Redirects a proxied session, given a Guid and an action string.
 */
using System;
using Fiddler;

namespace BelriZo.Proxy.Authentication
{
	public interface IProxyRedirectService
	{
		void Redirect(Session session, Guid G1, string action);
	}
}
