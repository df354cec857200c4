/*
 * Decides from a URL alone whether a request is redirected early.
 */
namespace BelriZo.Proxy.CredentialPreFilter
{
	public interface IEarlyRedirectChecker
	{
		bool DoEarlyRedirect(string url);
	}
}
