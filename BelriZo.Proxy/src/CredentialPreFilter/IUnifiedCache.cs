/*
 * Credential URL cache with refresh, single update, bulk delete and bulk add, plus two queries by
 * raw request URL: whether a redirect URL exists and which credential ids post there.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business;

namespace BelriZo.Proxy.CredentialPreFilter
{
	public interface IUnifiedCache
	{
		void RefreshCache();
		void UpdateCache(Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls);
		void DeleteMultipleFromCache(IList<CredentialUrlsWithId> oldData);
		void AddMultipleToCache(IList<CredentialUrlsWithId> newData);
		bool HasRedirectUrl(string rawRequestUrl);
		IList<Guid> GetPostCredentialIds(string rawRequestUrl);
	}
}
