using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.EmailNormalization {
    /// <summary>
    /// Any number may be registered; EmailNormalizer picks one per domain by HandlesDomain, a quick
    /// offline check run before the slower Normalize.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IMailboxNormalizer {
        /// <summary>
        /// Metadata for this normalizer.
        /// </summary>
        NormalizerMetadata Metadata { get; }

        /// <summary>
        /// Determines if the current normalizer handles the specified domain. This must be OFFLINE and way faster than Normalize
        /// </summary>
        MailboxNormalizerForDomain HandlesDomain(string domain);

        /// <summary>
        /// Normalizes the mailbox, so that all representations of the same mailbox look like the same.
        /// </summary>
        /// <param name="raw">The raw mailbox value.</param>
        /// <param name="mailbox">A normalized mailbox.</param>
        /// <param name="filter">A filter to apply, if necessary. Only normalizers that can handle the given domain need to look for this.</param>
        /// <returns>true if the mailbox was normalized, false if the original mailbox was used.</returns>
        bool Normalize(string raw, out string mailbox, out string filter);
    }
}
