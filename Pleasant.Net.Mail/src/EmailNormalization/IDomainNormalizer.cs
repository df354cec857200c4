using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.EmailNormalization {
    /// <summary>
    /// Any number may be registered; a false return means the raw domain stays unchanged.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IDomainNormalizer {
        /// <summary>
        /// The name of this normalizer.
        /// </summary>
        NormalizerMetadata Metadata { get; }

        /// <summary>
        /// Normalizes the provided domain.
        /// </summary>
        /// <param name="raw">The raw domain to normalize.</param>
        /// <param name="domain">The normalized domain.</param>
        /// <returns>True if the domain was normalized, false if it was not.</returns>
        bool Normalize(string raw, out string domain);
    }
}
