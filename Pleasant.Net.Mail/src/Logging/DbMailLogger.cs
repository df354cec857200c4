/*
 * Writes a database record for every sent message, inside one DataScope: a message row holding the
 * joined recipient and reply-to addresses, subject, sender, body and the whole message rendered as
 * MIME bytes, plus one row for each attachment that points back at that message row. The failure
 * and not-sent callbacks have empty bodies and write nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using MelveTec;
using Pleasant.Extensions;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Logging
{
    public class DbMailLogger : IMailLogger
    {
        public void SentMessage(MailMessage message)
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                var messageLog = EntityFactory.Create<IMailMessageLog>();
                // The To addresses are joined with a comma and a space, so two recipients become
                // one string holding both addresses; display names are dropped because only
                // Address is taken.
                messageLog.Recipient = message.To.Select(r => r.Address).StringJoin(", ");
                messageLog.Subject = message.Subject;
                // message.From must already be set, because its Address is read without a null
                // check.
                messageLog.From = message.From.Address;
                messageLog.ReplyTo = message.ReplyToList.Select(r => r.Address).StringJoin(", ");
                messageLog.Body = message.Body;

                // ToArray copies the bytes out before the using block disposes the stream.
                using (var stream = MessageToString(message))
                    messageLog.SerializedMessage = stream.ToArray();

                // Each attachment row refers to messageLog through Message and is handed to the
                // same repository before the message row is saved below.
                message.Attachments.ForEach(a =>
                {
                    var attachmentLog = EntityFactory.Create<IAttachmentLog>();
                    attachmentLog.Name = a.Name;
                    attachmentLog.Message = messageLog;
                    scope.Repository.Save(attachmentLog);
                });

                // The message row is saved last, and the flush happens here.
                scope.Repository.SaveAndFlush(messageLog);
            }
        }

        public void FailedMessage(MailMessage message, System.Exception exception)
        {
        }

        public void UnsentMessage(MailMessage message, string description)
        {
        }

        /// <summary>
        /// Renders the message to its wire format through MimeKit (the framework's own writer is
        /// internal and not there under Mono).
        /// </summary>
        private MemoryStream MessageToString(MailMessage message)
        {
            // The stream is returned without rewinding, which is harmless because ToArray copies
            // the whole buffer whatever the position.
            var stream = new MemoryStream();
            MimeKit.MimeMessage.CreateFromMailMessage(message).WriteTo(stream);
            return stream;
        }
    }
}
