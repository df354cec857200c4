using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using MelveTec;
using Pleasant.Extensions;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Stores sent messages as rows, with one attachment row per attachment and the raw serialized
    /// message bytes.
    /// </summary>
    public class DbMailLogger : IMailLogger
    {
        public void SentMessage(MailMessage message)
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                var messageLog = EntityFactory.Create<IMailMessageLog>();
                messageLog.Recipient = message.To.Select(r => r.Address).StringJoin(", ");
                messageLog.Subject = message.Subject;
                messageLog.From = message.From.Address;
                messageLog.ReplyTo = message.ReplyToList.Select(r => r.Address).StringJoin(", ");
                messageLog.Body = message.Body;

                // The stream is disposed once its bytes are copied into the entity.
                using (var stream = MessageToString(message))
                    messageLog.SerializedMessage = stream.ToArray();

                // Attachment rows reference the message entity before it is flushed; the final
                // SaveAndFlush writes both in one scope.
                message.Attachments.ForEach(a =>
                {
                    var attachmentLog = EntityFactory.Create<IAttachmentLog>();
                    attachmentLog.Name = a.Name;
                    attachmentLog.Message = messageLog;
                    scope.Repository.Save(attachmentLog);
                });

                scope.Repository.SaveAndFlush(messageLog);
            }
        }

        /// <summary>
        /// Failed and unsent messages are not recorded in the database.
        /// </summary>
        public void FailedMessage(MailMessage message, System.Exception exception)
        {
        }

        public void UnsentMessage(MailMessage message, string description)
        {
        }

        /// <summary>
        /// Renders the message to its wire format through internal System.Net.Mail types by
        /// reflection, so it depends on their private names and signatures.
        /// </summary>
        private MemoryStream MessageToString(MailMessage message)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var assembly = typeof(SmtpClient).Assembly;
            var stream = new MemoryStream();

            // MailWriter is internal
            var writerType = assembly.GetType("System.Net.Mail.MailWriter");
            var writerConstructor = writerType.GetConstructor(flags, null, new[] { typeof(Stream) }, null);
            var writer = writerConstructor.Invoke(new object[] { stream });

            // Ok, let's now serialize the message
            var sendMethod = typeof(MailMessage).GetMethod("Send", flags);
            // The two arguments passed are the writer and true.
            sendMethod.Invoke(message, flags, null, new[] { writer, true }, null);

            // Close writer
            var closeMethod = writer.GetType().GetMethod("Close", flags);
            // The writer must be closed before the stream is read, or its content may be
            // incomplete.
            closeMethod.Invoke(writer, flags, null, new object[0], null);

            return stream;
        }
    }
}
