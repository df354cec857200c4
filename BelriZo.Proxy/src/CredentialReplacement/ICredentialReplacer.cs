/*
 * Replaces credentials in a session's request using proxy data and an encoding.
 */
using Fiddler;
using BelriZo.Business.Data;

namespace BelriZo.Proxy.CredentialReplacement
{
	public interface ICredentialReplacer
	{
		void Replace(Session session, IProxyData proxyData, EncodingEnum encoding);
	}
}
