/*
 * Decides whether a principal counts as authenticated; zero or one implementation is injectable.
 */
using System.Security.Principal;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc
{
	[Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IAuthenticationVerifier
    {
		bool IsAuthenticated(IPrincipal principal);
    }
}
