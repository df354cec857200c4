/*
 * Runs the default lowercase-and-trim mailbox normalization, then, as selected by flags, splits
 * off a plus filter and removes dots.
 */
namespace Pleasant.Net.Mail.EmailNormalization
{
    /// <summary>
    /// General Google Mailbox normalization implementation.
    /// </summary>
    internal class GoogleMailboxNormalizerImpl
    {
        public int Version
        {
            get
            {
                // Shown in both Google normalizers' metadata.
                return 1;
            }
        }

        /// <inheritdoc cref="IMailboxNormalizer.Normalize"/>
        public bool Normalize(string raw, out string mailbox, out string filter, GoogleMailboxNormalizerRules rules)
        {
            var result = new DefaultMailboxNormalizer().Normalize(raw, out mailbox, out filter);

            if (!result)
            {
                return false;
            }

            if (rules.HasFlag(GoogleMailboxNormalizerRules.PlusFilter))
            {
                var firstIndex = mailbox.IndexOf('+');

                // A leading '+' would leave an empty mailbox, so normalization fails.
                if (firstIndex == 0)
                {
                    // A + being the first thing is weird sauce.
                    return false;
                }

                if (firstIndex > 0)
                {
                    // Everything after the first '+' is the filter: "a+b+c" gives mailbox "a",
                    // filter "b+c".
                    filter = mailbox.Substring(firstIndex + 1);
                    mailbox = mailbox.Substring(0, firstIndex);
		        }
            }

            // Runs after the plus split, so dots inside the filter are kept.
            if (rules.HasFlag(GoogleMailboxNormalizerRules.DotBlind))
            {
                mailbox = mailbox.Replace(".", string.Empty);
            }

            return true;
        }
    }
}
