/*
 * Claims gmail.com as Specific and normalizes its mailboxes by stripping a plus filter and
 * dropping dots through the shared Google implementation.
 */
using System;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// Gmail and GoogleMail mailbox normalizer.
    /// </summary>
    public class GmailMailboxNormalizer : IMailboxNormalizer
    {
        readonly GoogleMailboxNormalizerImpl _impl = new GoogleMailboxNormalizerImpl();

        /// <inheritdoc cref="INormalizerMetadata.Metadata"/>
        public NormalizerMetadata Metadata
        {
            get
            {
                // The version is the shared implementation's, so both Google normalizers report
                // the same number.
                return new NormalizerMetadata(GetType().SimpleAssemblyQualifiedName(), _impl.Version);
            }
        }

        /// <inheritdoc cref="IMailboxNormalizer.HandlesDomain"/>
        public MailboxNormalizerForDomain HandlesDomain(string domain)
        {
            // Exact, case-sensitive check; EmailNormalizer passes the lowercased, alias-mapped
            // domain, so "GoogleMail.com" arrives as "gmail.com".
            if (domain != "gmail.com")
            {
                return MailboxNormalizerForDomain.No;
            }

            return MailboxNormalizerForDomain.Specific;
        }

        /// <inheritdoc cref="IMailboxNormalizer.Normalize"/>
        public bool Normalize(string raw, out string mailbox, out string filter)
        {
            // Example: "John.Smith+news" gives mailbox "johnsmith" and filter "news".
            return _impl.Normalize(
                           raw,
                           out mailbox,
                           out filter,
                           GoogleMailboxNormalizerRules.DotBlind | GoogleMailboxNormalizerRules.PlusFilter);
        }
    }
}
