/*
 * Maps googlemail.com onto gmail.com: EmailNormalizer replaces a normalized domain found in
 * Aliases with Primary, so GmailMailboxNormalizer then claims it.
 */
using System.Collections.Generic;

namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// A Gmail domain alias provider.
    /// </summary>
    public class GmailDomainAliasProvider : IDomainAliasProvider
    {
        /// <inheritdoc cref="IDomainAliasProvider.Primary" />
        public string Primary
        {
            get
            {
                return "gmail.com";
            }
        }

        /// <inheritdoc cref="IDomainAliasProvider.Aliases" />
        public IEnumerable<string> Aliases
        {
            get
            {
                // Lowercase, since it is compared with DefaultDomainNormalizer output.
                return new [] { "googlemail.com" };
            }
        }
    }
}
