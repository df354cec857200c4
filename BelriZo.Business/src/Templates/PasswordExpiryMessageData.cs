/*
 * Holds the values for a password expiry email, plus string forms of the lead time and expiry date
 * used by the template.
 */
using Pleasant.IO;
using System;

namespace BelriZo.Business.Templates
{
    public class PasswordExpiryMessageData : ISecureMessageData
    {
        public string RecipientEmail
        {
            get;
            set;
        }

        public NamedData Notification { get; set; }

        public TimeSpan ExpireLeadTime { get; set; }
        /// <summary>
        /// Whole days, truncated toward zero: a lead time of 6.9 days gives "6".
        /// </summary>
        public string ExpireLeadTimeString => ((int)ExpireLeadTime.TotalDays).ToString();

        public NamedData CredentialObject { get; set; }

        public DateTimeOffset ExpireDate { get; set; }
        /// <summary>
        /// The invariant culture keeps the text stable across locales. hh with tt gives a 12-hour
        /// clock with AM/PM, and K appends the offset.
        /// </summary>
        public string ExpireDateString => ExpireDate.ToString("yyyy-MM-dd hh:mm:ss tt K", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Evaluated on each read rather than stored.
        /// </summary>
        public DateTimeOffset TriggerTime => DateTimeOffset.Now;
    }
}
