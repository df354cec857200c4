/*
 * Holds a credential's id and title, its own secret and name next to its parent's, flags to
 * inherit each, a unique identifier, post and redirect-early URL lists and an edit flag.
 */
using System;
using Pleasant.Collections;
using System.Collections.Generic;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
    public class CredentialProxySettings
    {
        public Guid CredentialId { get; set; }
        public string CredentialTitle { get; set; }
        public Boolean InheritSecret { get; set; }
        public Boolean InheritName { get; set; }
        public string Secret { get; set; }
        public string Name { get; set; }
        public string ParentSecret { get; set; }
        public string ParentName { get; set; }

        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Neither list is initialised here, so both are null until a caller assigns them.
        /// </summary>
        public List<string> PostUrls { get; set; }
        public List<string> RedirectEarlyUrls { get; set; }

        public Boolean CanEdit { get; set;}

    }
}
