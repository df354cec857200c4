using System;

namespace Pleasant.Net.Mail.EmailNormalization {
    /// <summary>
    /// Flags, so a rule set can combine both, e.g. DotBlind | PlusFilter = 3.
    /// </summary>
    [Flags]
    enum GoogleMailboxNormalizerRules {
        DotBlind = 1,
        PlusFilter = 2,
    }

    #region Public Enums and Interfaces
    /// <summary>
    /// How strongly a mailbox normalizer claims a domain; No is 0 so a default value means "not
    /// handled".
    /// </summary>
    public enum MailboxNormalizerForDomain {
        /// <summary>
        /// The normalizer will not handle this nessage.
        /// </summary>
        No = 0,

        /// <summary>
        /// The normalizer can handle any and all email addresses.
        /// This is used for normalizers like PlusFilter that handle
        /// normalization based off of format and not based on the domain.
        /// </summary>
        Generic = 1,

        /// <summary>
        /// The normalizer will only handle the domain specified by this normalizer.
        /// </summary>
        Specific = 2,
    }
    #endregion
}
