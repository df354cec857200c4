namespace Pleasant.Net.Mail
{
    /// <summary>
    /// Extensions to the standard <see cref="Email"/> type.
    /// </summary>
    public static class EmailExtensions
    {
        /// <summary>
        /// Locates two emails match based upon string equality.
        /// </summary>
        public static bool MatchExact(this Email a, Email b)
        {
            // A null on either side yields false, so two null emails never match each other.
            if (a == null ||
                b == null)
            {
                return false;
            }

            return (a == b);
        }

        /// <summary>
        /// Locates two email that match well after being normalized.
        /// </summary>
        public static bool MatchNormalized(this Email a, Email b)
        {
            // As in MatchExact, a null on either side means no match, even when both are null.
            if (a == null ||
                b == null)
            {
                return false;
            }

            return (a.Normalized == b.Normalized);
        }

        /// <summary>
        /// Locates two emails that match based on the domain alone.
        /// </summary>
        public static bool MatchDomain(this Email a, Email b)
        {
            if (a == null ||
                b == null)
            {
                return false;
            }

            return (a.Domain == b.Domain);
        }
    }
}
