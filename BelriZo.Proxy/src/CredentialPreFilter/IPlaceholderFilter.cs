/*
 * Inspects a request and reports an encoding; the Injectable attribute allows several
 * implementations.
 */
using Fiddler;
using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.CredentialPreFilter
{
	[Injectable(InjectableCardinality.Many)]
	public interface IPlaceholderFilter
	{
		EncodingEnum InterceptRequest(Session session);
	}
}
