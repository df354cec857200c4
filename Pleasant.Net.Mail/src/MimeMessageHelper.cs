/*
 * Builds plain-text MimeKit messages, as the SMTP tester extensions do for test emails, and can
 * turn such a message into a multipart/mixed one carrying file attachments. AddAttachments wraps
 * whatever body the message already holds, so it runs after the body is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Pleasant.Net.Mail
{
    internal static class MimeMessageHelper
    {
        public static MimeMessage Create(string to, string subject, string from, string replyTo, string body)
        {
            var message = new MimeMessage();
            message.To.Add(new MailboxAddress(null, to));

            // From is skipped when blank, while ReplyTo is only skipped when null.
            if (!string.IsNullOrWhiteSpace(from))
            {
                message.From.Add(new MailboxAddress(null, from));
            }

            if (replyTo != null)
            {
                message.ReplyTo.Add(new MailboxAddress(null, replyTo));
            }

            message.Subject = subject;

            if (body != null)
            {
                message.Body = new TextPart("plain")
                {
                    Text = body
                };
            }

            return message;
        }

        public static void AddAttachments(
            MimeMessage message,
            IEnumerable<Tuple<Stream, string>> attachments)
        {
            // With no attachments the body stays unchanged rather than becoming a one-part
            // multipart.
            if (!attachments.Any())
            {
                return;
            }

            var multipart = new Multipart("mixed");
            if (message.Body != null)
            {
                // The existing body becomes the first part, ahead of the attachments.
                multipart.Add(message.Body);
            }
            message.Body = multipart;

            // Each attachment is Base64-encoded and named by its file name only, e.g.
            // "reports/a.pdf" becomes "a.pdf".
            var attach =
                attachments.Select(a =>
                                   new MimePart
                                   {
                                       ContentObject = new ContentObject(a.Item1),
                                       ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                                       ContentTransferEncoding = ContentEncoding.Base64,
                                       FileName = Path.GetFileName(a.Item2)
                                   });

            foreach (var attached in attach)
            {
                multipart.Add(attached);
            }
        }
    }
}
