/*
 * Receives change notifications: one credential's URLs changing, credential groups deleted or
 * added, and settings changed; ProxyServerHost builds its implementation with the cache manager,
 * domain provider and itself.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business;

namespace BelriZo.Proxy
{
	public interface IProxyMessagingService
	{
		void OnCredentialUrlsChanged(Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls);
		void OnCredentialGroupDeleted(IList<CredentialUrlsWithId> oldData);
		void OnCredentialGroupAdded(IList<CredentialUrlsWithId> newData);
		void OnSettingsChanged();
	}
}
