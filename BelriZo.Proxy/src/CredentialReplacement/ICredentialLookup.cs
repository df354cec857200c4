/*
 * Finds the placeholder infos that apply to a URL for a username and IP.
 */
using System.Collections.Generic;

namespace BelriZo.Proxy.CredentialReplacement
{
	public interface ICredentialLookup
	{
		List<PlaceholderInfo> GetPlaceholderInfoForUrl(string url, string username, string ip);
	}
}
