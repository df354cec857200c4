/*
 * Pairs a credential group level with the list of URL entries that belong to it.
 */
using System.Collections.Generic;

namespace BelriZo.Business {
	public class CredentialGroupDuplicateResult {
		public CredentialGroupLevel Level;
		public IList<CredentialUrlsWithId> Urls;

		public CredentialGroupDuplicateResult(CredentialGroupLevel level, IList<CredentialUrlsWithId> urls) {
			Level = level;
			Urls = urls;
		}
	}
}
