/*
 * Records one send attempt: account, message and status are fixed by the constructor, while
 * UnsentReason and Exception may be set afterwards and are read when the event line is built.
 */
using System;

namespace Pleasant.Net.Mail.Logging
{
    public abstract class MailSendContext<TAccount> where TAccount : class
    {
        protected MailSendContext(TAccount account, MimeKit.MimeMessage message, MailSendStatus status)
        {
            Status = status;
            Message = message;
            Account = account;
        }

        public TAccount Account { get; private set; }
        public MimeKit.MimeMessage Message { get; private set; }
        public MailSendStatus Status { get; private set; }
        public string UnsentReason { get; set; }
        public Exception Exception { get; set; }
    }
}
