/*
 * Builds plain-text MimeKit messages and turns their bodies into multipart/mixed when attachments
 * are added. Create sets recipients, subject and a text/plain body through SetBody; AddAttachments
 * then wraps that body and appends one base64 part per non-empty stream. The parts refer to the
 * caller's streams, so those streams must stay open until the message has been sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mime;
using MimeKit;

namespace Pleasant.Net.Mail {
    public static class MimeMessageHelper {
        public static MimeMessage Create(string to, string subject, string from, string replyTo, string body) {
            // A whitespace-only to or subject is treated as missing and throws
            // ArgumentNullException.
            if (String.IsNullOrWhiteSpace(to)) throw new ArgumentNullException("to");
            if (String.IsNullOrWhiteSpace(subject)) throw new ArgumentNullException("subject");

            MimeMessage message = new MimeMessage();
            // Every address is given a null display name, so only the raw address string is used.
            message.To.Add(new MailboxAddress(null, to));
            message.Subject = subject;

            if (!String.IsNullOrWhiteSpace(from))
                message.From.Add(new MailboxAddress(null, from));
            if (!String.IsNullOrWhiteSpace(replyTo))
                message.ReplyTo.Add(new MailboxAddress(null, replyTo));

            SetBody(message, body);
            return message;
        }

        public static void SetBody(MimeMessage message, string body) {
            if (message == null) throw new ArgumentNullException("message");

            message.Body = new TextPart("plain") { Text = body };
        }

        public static void AddAttachments(MimeMessage message, Tuple<Stream, string>[] attachments) {
            AddAttachments(message, attachments.ToList());
        }

        public static void AddAttachments(MimeMessage message, System.Collections.Generic.IEnumerable<Tuple<Stream, string>> attachments) {
            if (message == null) throw new ArgumentNullException("message");

            if (attachments != null) {
                Multipart wrapper = null;

                // MUST use mail accessors: https://github.com/jstedfast/MailKit/issues/256
                if (message.Body != null) {
                    // A single-part body is replaced by a mixed multipart whose first part is a
                    // new text/plain part holding the message's text, so the original text stays
                    // ahead of the attachments.
                    if (!(message.Body is Multipart))
                        message.Body = new Multipart("mixed") { new TextPart("plain") { Text = message.GetTextBody(MimeKit.Text.TextFormat.Text) } };

                    wrapper = message.Body as Multipart;
                }

                // The wrapper is still null here only when the message had no body, and then the
                // attachments form the whole multipart.
                if (wrapper == null)
                    wrapper = new Multipart("mixed");

                foreach (Tuple<Stream, string> attachment in attachments) {
                    Stream stream = attachment.Item1;
                    string fileName = attachment.Item2;

                    // Zero-length streams are skipped, so an empty file yields no attachment part.
                    if (stream.Length == 0)
                        continue;

                    // Default to this mediatype.
                    MimeKit.ContentType contentType = MimeKit.ContentType.Parse(MediaTypeNames.Application.Octet);

                    // These classes implement IDisposable but they don't do anything in those. I am not wrapping them in using blocks.
                    MimePart attachmentPart = new MimePart(contentType);
                    attachmentPart.ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment);
                    attachmentPart.ContentTransferEncoding = ContentEncoding.Base64;
                    attachmentPart.FileName = Path.GetFileName(fileName);
                    // The part reads from the caller's stream when the message is written, so the
                    // stream must remain open until sending finishes.
                    attachmentPart.Content = new MimeContent(stream);

                    wrapper.Add(attachmentPart);
                }

                // This assignment happens even when no part was added, so a message with no body
                // and an empty attachment list ends up with an empty multipart body.
                message.Body = wrapper;
            }
        }
    }
}
