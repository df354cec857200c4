/*
 * Reply to Search, holding the matching entries and groups as separate sequences.
 */
using System.Collections.Generic;

namespace BelriZo.Client.ServiceModels
{
    public class SSearchResults
    {
        public IEnumerable<SCredentialSearchResult> Credentials { get; set; }

        public IEnumerable<SCredentialGroupSearchResult> Groups { get; set; }
    }
}
