using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// A container for holding all defined normalizers.
    /// </summary>
    internal class EmailNormalizerMetadata
    {
        /// <summary>
        /// This shape is serialized to JSON by EmailNormalizer.Metadata, so renaming a property
        /// changes the metadata string.
        /// </summary>
        public NormalizerMetadata EmailNormalizer { get; set; }

        public NormalizerMetadata DomainNormalizer { get; set; }

        public IEnumerable<NormalizerMetadata> MailboxNormalizers { get; set; }

        public IEnumerable<DomainAliasMetadata> DomainAliases { get; set; }

        internal class DomainAliasMetadata : IDomainAliasProvider
        {
            public string Primary { get; set; }

            public IEnumerable<string> Aliases { get; set; }
        }
    }

    /// <summary>
    /// An <see cref="IEmailNormalizer"/> implementation.
    /// </summary>
    public class EmailNormalizer : IEmailNormalizer
    {
        readonly IDomainNormalizer _domainNormalizer;
        readonly IEnumerable<IDomainAliasProvider> _aliasProviders;
        readonly IEnumerable<IMailboxNormalizer> _mailboxNormalizers;

        /// <summary>
        /// Metadata fills this on its first read and then reuses it. Later changes to the injected
        /// sequences are not reflected.
        /// </summary>
        string _metadata;

        /// <summary>
        /// Constructs a <see cref="EmailNormalizer"/> by using the provided set of normalizers.
        /// </summary>
        /// <param name="domainNormalizer">The <see cref="IDomainNormalizer"/> for normalizing the domain segment of the email.</param>
        /// <param name="aliasProviders">The set of <see cref="IDomainAliasProvider"/> instances to map normalized domains to.</param>
        /// <param name="mailboxNormalizers">The set of <see cref="IMailboxNormalizer"/> instances to use on the normalized mailbox.</param>
        public EmailNormalizer(
            IDomainNormalizer domainNormalizer,
            IEnumerable<IDomainAliasProvider> aliasProviders,
            IEnumerable<IMailboxNormalizer> mailboxNormalizers)
        {
            if (domainNormalizer == null)
            {
                throw new ArgumentNullException("domainNormalizer");
            }

            if (aliasProviders == null)
            {
                throw new ArgumentNullException("aliasProviders");
            }

            if (mailboxNormalizers == null)
            {
                throw new ArgumentNullException("mailboxNormalizers");
            }

            _domainNormalizer = domainNormalizer;
            _aliasProviders = aliasProviders;
            _mailboxNormalizers = mailboxNormalizers;
        }

        /// <inheritdoc cref="IEmailNormalizer.Normalize"/>
        public bool Normalize(string raw, out string mailbox, out string filter, out string domain)
        {
            domain = null;
            mailbox = filter = null;

            // Argh, no empties.
            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            // Trimming happens before the length check, so surrounding whitespace does not count
            // towards the 254 limit.
            raw = raw.Trim();

            // 254 is the RFC maximum length for the whole email construct
            if (raw.Length > 254 ||
                raw.Any(char.IsWhiteSpace))
            {
                return false;
            }

            // The split is on every '@', so "a@b@c" yields three sections and fails. In "@host"
            // the empty mailbox is left for the mailbox normalizer to reject.
            var split = raw.Split('@');

            // Must have 2 sections after a split (mailbox and domain)
            if (split.Length != 2)
            {
                return false;
            }

            string domainTemp;

            // Attempt to normalize the domain before we attempt to normalize the mailbox
            if (!_domainNormalizer.Normalize(split[1], out domainTemp))
            {
                return false;
            }

            // See if this is an alias domain and alter our normalized temp domain value,
            // if required.
            var aliasProvider = _aliasProviders.SingleOrDefault(x => x.Aliases.Contains(domainTemp));

            // The lookup above throws InvalidOperationException if two providers list the same
            // alias. Aliases are compared by exact string equality with the normalized domain.
            if (aliasProvider != null)
            {
                // Primary is used as given and is not passed back through the domain normalizer.
                domainTemp = aliasProvider.Primary;
            }

            // Now get the normalizer that handles this domain in a mailbox-specific way and use
            // the generic mailbox normalization strategy if none are provided.
            var mailboxNormalizer = _mailboxNormalizers.SingleOrDefault(x => x.HandlesDomain(domainTemp) == MailboxNormalizerForDomain.Specific) ??
                _mailboxNormalizers.Single(x => x.HandlesDomain(domainTemp) == MailboxNormalizerForDomain.Generic);

            // The selection above throws if two normalizers answer Specific for one domain, or if
            // there is not exactly one Generic normalizer. HandlesDomain may be called twice per
            // address.
            if (!mailboxNormalizer.Normalize(split[0], out mailbox, out filter))
            {
                return false;
            }

            // Domain is assigned only after the mailbox step succeeds, so on any failure it stays
            // null.
            domain = domainTemp;
            return true;
        }

        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        protected virtual NormalizerMetadata InternalMetadata
        {
            get
            {
                // This version describes the combining logic itself and is reported in the JSON
                // next to each component's own version.
                return new NormalizerMetadata(GetType().SimpleAssemblyQualifiedName(), 2);
            }
        }

        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        public string Metadata
        {
            get
            {
                // There is no locking, so concurrent first reads may each build the JSON, and the
                // last assignment wins.
                if (_metadata != null)
                {
                    return _metadata;
                }

                // MailboxNormalizers and each Aliases list are copied with ToList. DomainAliases
                // stays a query, which SerializeObject enumerates at once.
                var container = new EmailNormalizerMetadata
                {
                    EmailNormalizer = InternalMetadata,
                    DomainNormalizer = _domainNormalizer.Metadata,
                    MailboxNormalizers = _mailboxNormalizers.Select(x => x.Metadata).ToList(),
                    DomainAliases =
                        _aliasProviders.Select(
                            x =>
                            new EmailNormalizerMetadata.DomainAliasMetadata
                            {
                                Primary = x.Primary,
                                Aliases = x.Aliases.ToList()
                            })
                };

                _metadata = JsonConvert.SerializeObject(container);
                return _metadata;
            }
        }
    }
}
