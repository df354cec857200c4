/*
 * Gives send code one call per outcome, each building an SmtpMailContext with the matching status
 * and handing it to the logger.
 */
using System;
using Pleasant.Net.Mail.Logging;
using MimeKit;

namespace Pleasant.Net.Mail.Smtp
{
    internal static class SmtpMailLoggerExtensions
    {
        public static void Sent(this IMailLogger<SmtpMailContext> logger, ISmtpAccount account, MimeMessage message)
        {
            // A null logger makes every call a no-op, so callers need not check whether a logger
            // is present.
            if (logger == null)
            {
                return;
            }
            logger.Log(new SmtpMailContext(account, message, MailSendStatus.Sent));
        }

        public static void Failed(this IMailLogger<SmtpMailContext> logger, ISmtpAccount account, MimeMessage message, Exception exception)
        {
            if (logger == null)
            {
                return;
            }
            // Exception is set after construction because the context constructor takes only
            // account, message and status.
            logger.Log(new SmtpMailContext(account, message, MailSendStatus.Failed)
            {
                Exception = exception
            });
        }

        public static void Unsent(this IMailLogger<SmtpMailContext> logger, ISmtpAccount account, MimeMessage message, string unsentReason)
        {
            if (logger == null)
            {
                return;
            }
            logger.Log(new SmtpMailContext(account, message, MailSendStatus.Unsent)
            {
                UnsentReason = unsentReason
            });
        }
    }
}
