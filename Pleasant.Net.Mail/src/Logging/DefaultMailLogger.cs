/*
 * Logs each outcome as one summary line. Sent and not-sent messages go to debug, and a failure
 * goes to error together with its exception. A fuller dump of the headers and body follows, but it
 * is written only when trace logging is on.
 */
using System.Linq;
using System.Net.Mail;
using System.Text;
using Pleasant.Logging;

namespace Pleasant.Net.Mail.Logging
{
    public class DefaultMailLogger : IMailLogger
    {
        /// <summary>
        /// One static logger, named after IMailLogger, is shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger<IMailLogger>();

        public void SentMessage(MailMessage message)
        {
            // Joining the To collection uses each address's own string form, so any display names
            // show up in the text.
            log.DebugFormat("Message <{0}> sent to {1}", message.Subject, string.Join(", ", message.To));
            LogMessageDetail(message);
        }

        public void FailedMessage(MailMessage message, System.Exception exception)
        {
            log.Error(string.Format("Message <{0}> to {1} failed to send", message.Subject, string.Join(", ", message.To)), exception);
            LogMessageDetail(message);
        }

        public void UnsentMessage(MailMessage message, string description)
        {
            log.DebugFormat("Message <{0}> to {1} not sent: {2}", message.Subject, string.Join(", ", message.To), description);
            LogMessageDetail(message);
        }

        private void LogMessageDetail(MailMessage message)
        {
            // The early return means the detail text is only built when trace output would
            // actually be written.
            if (!log.IsTraceEnabled)
                return;

            var output = new StringBuilder();
            output.AppendLine("From: " + message.From);
            output.AppendLine("To: " + string.Join("; ", message.To));

            // The CC, BCC and Attachments lines are left out when those collections are empty,
            // while the From and To lines are always written.
            if (message.CC.Any())
                output.AppendLine("CC: " + string.Join("; ", message.CC));

            if (message.Bcc.Any())
                output.AppendLine("BCC: " + string.Join("; ", message.Bcc));

            if (message.Attachments.Any())
                output.AppendLine("Attachments: " + string.Join("; ", message.Attachments.Select(a => a.Name)));

            // The raw body comes after the header lines.
            output.AppendLine(message.Body);

            log.Trace(output.ToString());
        }
    }
}
