/*
 * Keeps the credential URL cache current: a full refresh, moving one credential from its old URLs
 * to new ones, and removing or adding a group of entries.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business;

namespace BelriZo.Proxy.CredentialPreFilter
{
	public interface ICacheManager
	{
		void RefreshCache();
		void UpdateCache(Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls);
		void DeleteGroupFromCache(IList<CredentialUrlsWithId> oldData);
		void AddGroupToCache(IList<CredentialUrlsWithId> newData);
	}
}
