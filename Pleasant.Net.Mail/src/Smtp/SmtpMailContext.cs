/*
 * Fixes the account type for SMTP sends to ISmtpAccount and forwards all constructor arguments
 * unchanged.
 */
using Pleasant.Net.Mail.Logging;

namespace Pleasant.Net.Mail.Smtp
{
    public class SmtpMailContext : MailSendContext<ISmtpAccount>
    {
        public SmtpMailContext(ISmtpAccount account, MimeKit.MimeMessage message, MailSendStatus status) : 
                base(account, message, status) { }
    }
}
