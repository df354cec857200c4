/*
 * Tells from a session whether its request should be intercepted.
 */
using Fiddler;

namespace BelriZo.Proxy.CredentialPreFilter
{
	public interface IUrlMatchingFilter
	{
		bool InterceptRequest(Session session);
	}
}
