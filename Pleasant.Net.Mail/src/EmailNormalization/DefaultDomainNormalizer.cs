/*
 * Lowercases and trims a domain for EmailNormalizer, which calls it on the text after the '@'
 * before any alias lookup or mailbox normalizer choice.
 */
using System;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// The default email domain normalizer.
    /// </summary>
    public class DefaultDomainNormalizer : IDomainNormalizer
    {
        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        public NormalizerMetadata Metadata
        {
            get
            {
                // Version 1 is part of the metadata EmailNormalizer serializes.
                return new NormalizerMetadata(GetType().SimpleAssemblyQualifiedName(), 1);
            }
        }

        /// <inheritdoc cref="IDomainNormalizer.Normalize"/>
        public bool Normalize(string raw, out string domain)
        {
            domain = null;

            // Blank input fails with domain left null.
            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }

            domain = raw.ToLowerInvariant().Trim();
            return true;
        }
    }
}
