/*
 * Two URL lists for a credential, post and redirect; the parameterless constructor starts both
 * empty.
 */
using System.Collections.Generic;

namespace BelriZo.Business
{
    public class CredentialUrls
    {
        public IList<string> PostUrls { get; set; }
        public IList<string> RedirectUrls { get; set; }

        public CredentialUrls()
        {
            PostUrls = new List<string>();
            RedirectUrls = new List<string>();
        }

        /// <summary>
        /// Stores the given list references as they are, so null arguments leave null properties.
        /// </summary>
        public CredentialUrls(IList<string> postUrls, IList<string> redirectUrls)
        {
            PostUrls = postUrls;
            RedirectUrls = redirectUrls;
        }
    }
}
