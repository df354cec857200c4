/*
 * Logs SMTP sends through MailSenderLogger, adding only the account line of the detail record.
 */
using System;
using Pleasant.Net.Mail.Logging;

namespace Pleasant.Net.Mail.Smtp
{
    public class SmtpMailLogger : MailSenderLogger<ISmtpAccount, SmtpMailContext>
    {
        /// <summary>
        /// One name serves both the event and detail logs; null makes both use this class's own
        /// logger.
        /// </summary>
        public SmtpMailLogger(string loggerName = null)
            : base(loggerName, loggerName) { }

        public SmtpMailLogger(string eventLoggerName, string detailLoggerName)
            : base(eventLoggerName, detailLoggerName) { }

        protected override string FormatDetailAccountInfo(ISmtpAccount account)
        {
            // Port 587 with SSL and no username gives "Account: <host>:587 (SSL) [--none--]".
            return String.Format(
                   "Account: {0}:{1}{2} [{3}]",
                   account.Host,
                   account.Port,
                   account.UseSsl ? " (SSL)" : "",
                   String.IsNullOrEmpty(account.Username) ? "--none--" : account.Username);
        }
    }
}
