/*
 * Handles a caller-given list of domains, claiming each as Specific and applying only the
 * plus-filter rule through the shared Google implementation, so dots are kept. The metadata
 * identifier appends the domain list, so differently configured instances report distinct
 * identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// Google Apps enabled domain mailbox normalizer.
    /// </summary>
    public class GoogleAppsMailboxNormalizer : IMailboxNormalizer
    {
        readonly IEnumerable<string> _domains;
        readonly GoogleMailboxNormalizerImpl _impl = new GoogleMailboxNormalizerImpl();

        /// <summary>
        /// Constructs a <see cref="GoogleAppsMailboxNormalizer"/> with the provided set of domains being handled.
        /// </summary>
        /// <param name="domains">The set of domains to handle.</param>
        public GoogleAppsMailboxNormalizer(params string[] domains)
        {
            // An empty list throws ArgumentException, since the normalizer would claim no domain.
            if (!domains.Any())
            {
                throw new ArgumentException("Must contain at least one domain", "domains");
            }

            _domains = domains;
        }

        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        public NormalizerMetadata Metadata
        {
            get
            {
                // Example: domains "a.example" and "b.example" give an identifier ending in "
                // <a.example;b.example>".
                return new NormalizerMetadata(
                    string.Format(
                        "{0} <{1}>",
                        GetType().SimpleAssemblyQualifiedName(),
                        _domains.StringJoin(";")),
                    _impl.Version);
            }
        }

        /// <inheritdoc cref="IMailboxNormalizer.HandlesDomain"/>
        public MailboxNormalizerForDomain HandlesDomain(string domain)
        {
            if (domain == null)
            {
                throw new ArgumentNullException("domain");
            }

            // Plain string comparison, so listed domains only match if given in lowercase, the
            // form DefaultDomainNormalizer produces.
            if (!_domains.Contains(domain))
            {
                return MailboxNormalizerForDomain.No;
            }

            // EmailNormalizer picks Specific matches with SingleOrDefault, so no two registered
            // normalizers may both claim one domain.
            return MailboxNormalizerForDomain.Specific;
        }

        /// <inheritdoc cref="IMailboxNormalizer.Normalize"/>
        public virtual bool Normalize(string raw, out string mailbox, out string filter)
        {
            // Without DotBlind, "first.last+tag" becomes mailbox "first.last" with filter "tag".
            return _impl.Normalize(
                raw,
                out mailbox,
                out filter,
                GoogleMailboxNormalizerRules.PlusFilter);
        }
    }
}
