/*
 * Pairs a credential with its URL lists; ResolveId swaps the credential for its Id, sharing the
 * same CredentialUrls object.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class CredentialUrlsWithCredential
    {
        public ICredential Credential { get; set; }
        public CredentialUrls Urls { get; set; }

        public CredentialUrlsWithCredential(ICredential credential, CredentialUrls urls)
        {
            Credential = credential;
            Urls = urls;
        }

        public CredentialUrlsWithId ResolveId()
        {
            // Credential must be non-null here.
            return new CredentialUrlsWithId(Credential.Id, Urls);
        }
    }
}
