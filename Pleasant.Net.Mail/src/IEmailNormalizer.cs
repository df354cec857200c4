/*
 * Contract for normalizers that split a raw address into mailbox, filter and domain parts.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail {
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IEmailNormalizer {
        bool Normalize(string raw, out string mailbox, out string filter, out string domain);
        string Metadata { get; }
    }
}
