/*
 * Claims every domain as Generic so EmailNormalizer can fall back to it, and lowercases and trims
 * the mailbox without producing a filter; GoogleMailboxNormalizerImpl also runs it before applying
 * its own rules.
 */
using System;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// The default email mailbox normalizer.
    /// </summary>
    public class DefaultMailboxNormalizer : IMailboxNormalizer
    {
        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        public NormalizerMetadata Metadata
        {
            get
            {
                return new NormalizerMetadata(GetType().SimpleAssemblyQualifiedName(), 1);
            }
        }

        /// <inheritdoc cref="IMailboxNormalizer.HandlesDomain"/>
        public virtual MailboxNormalizerForDomain HandlesDomain(string domain)
        {
            // EmailNormalizer picks the Generic match with Single, so exactly one registered
            // normalizer may answer Generic for a domain.
            return MailboxNormalizerForDomain.Generic;
        }

        /// <inheritdoc cref="IMailboxNormalizer.Normalize"/>
        public virtual bool Normalize(string raw, out string mailbox, out string filter)
        {
            filter = null;
            mailbox = null;

            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            mailbox = raw.ToLowerInvariant().Trim();

            return true;
        }
    }
}
