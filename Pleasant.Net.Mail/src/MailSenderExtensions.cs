/*
 * Extension methods that let any IMailSender send System.Net.Mail messages, or build plain-text
 * messages from strings. The string overloads build a MimeMessage with MimeMessageHelper.Create,
 * add attachments through MimeMessageHelper.AddAttachments where given, then pass it to the
 * sender's blocking Send. Only the MailMessage conversion has an async variant. No method here
 * disposes the sender.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using MimeKit;

namespace Pleasant.Net.Mail {
    public static class MailSenderExtensions {
        #region Conversions

        /// <summary>
        /// Converts through MimeKit so the sender only has to handle MimeMessage; null arguments
        /// throw before any conversion.
        /// </summary>
        public static void Send(this IMailSender sender, MailMessage message) {
            if (sender == null) throw new ArgumentNullException("sender");
            if (message == null) throw new ArgumentNullException("message");

            MimeMessage mimeMessage = MimeMessage.CreateFromMailMessage(message);
            sender.Send(mimeMessage);
        }

        public static Task SendAsync(this IMailSender sender, MailMessage message) {
            if (sender == null) throw new ArgumentNullException("sender");
            if (message == null) throw new ArgumentNullException("message");

            MimeMessage mimeMessage = MimeMessage.CreateFromMailMessage(message);
            return sender.SendAsync(mimeMessage);
        }
        #endregion

        #region Simple Send Methods

        /// <summary>
        /// To and subject are checked in MimeMessageHelper.Create, which throws when either is
        /// blank; a blank from or replyTo is simply left out.
        /// </summary>
        public static void SendMessage(this IMailSender sender, string to, string subject, string message, string from = null, string replyTo = null) {
            if (sender == null) throw new ArgumentNullException("sender");

            MimeMessage mimeMessage = MimeMessageHelper.Create(to, subject, from, replyTo, message);
            sender.Send(mimeMessage);
        }

        public static void SendMessage(this IMailSender sender, string to, string subject, string message, string[] attachments, string from = null, string replyTo = null) {
            if (sender == null) throw new ArgumentNullException("sender");

            MimeMessage mimeMessage = MimeMessageHelper.Create(to, subject, from, replyTo, message);
            // ToList opens every file before sending, so the finally block can close each stream
            // afterwards; each attachment is named by its file name without the directory.
            var files = attachments.Select(file => new Tuple<Stream, string>(File.OpenRead(file), Path.GetFileName(file))).ToList();
            try {
                MimeMessageHelper.AddAttachments(mimeMessage, files);

                sender.Send(mimeMessage);
            }
            finally {
                foreach (Tuple<Stream, string> file in files)
                    file.Item1.Dispose();
            }
        }

        /// <summary>
        /// The caller keeps ownership of these streams; this overload never disposes them.
        /// </summary>
        public static void SendMessage(this IMailSender sender, string to, string subject, string message,  Tuple<Stream, string>[] attachments, string from = null, string replyTo = null) {
            if (sender == null) throw new ArgumentNullException("sender");

            MimeMessage mimeMessage = MimeMessageHelper.Create(to, subject, from, replyTo, message);
            MimeMessageHelper.AddAttachments(mimeMessage, attachments);

            sender.Send(mimeMessage);
        }

        /// <summary>
        /// Changes the caller's MailMessage, appending to its To and ReplyTo lists, then sends it
        /// through the conversion overload.
        /// </summary>
        public static void SendMessage(this IMailSender sender, string to, string subject, MailMessage message, string from = null, string replyTo = null) {
            if (sender == null) throw new ArgumentNullException("sender");

            message.To.Add(to);
            message.Subject = subject;

            if (!String.IsNullOrWhiteSpace(from))
                message.From = new MailAddress(from);
            if (replyTo != null)
                message.ReplyToList.Add(replyTo);

            sender.Send(message);
        }
        #endregion
    }
}
