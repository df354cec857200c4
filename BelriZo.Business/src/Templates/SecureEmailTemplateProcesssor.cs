/*
 * Template email step that sends each rendered message to a single recipient taken from the data
 * item. When the item implements ISecureMessageData, the recipient is read from it; otherwise it
 * is read from a public Email property found by reflection. Sending goes through the base class's
 * lazy mail sender.
 */
using System;
using System.Net.Mail;
using System.Reflection;
using Pleasant.Logging;
using Pleasant.Net.Mail;
using Pleasant.Templating;

namespace BelriZo.Business.Templates
{
    /// <summary>
    /// This implementation forces the To, CC & BCC of the email to the Data values, ignoring the templates.
    /// </summary>
    public class SecureEmailTemplateProcesssor : EmailTemplateProcessor
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public SecureEmailTemplateProcesssor(ITemplateRepository templateRepository, Lazy<IMailSender> mailSender)
            : base(templateRepository, mailSender)
        {
        }
        
        public SecureEmailTemplateProcesssor(ITemplateRepository templateRepository, Lazy<IPrimaryMailSender> primaryMailSender)
            : base(templateRepository, primaryMailSender)
        {
        }
        
        public override string Name
        {
            get
            {
                return "Send(s) Emails from a Template to only the intended recipients.";
            }
        }

        public override string Description
        {
           get
           {
               return "An email is generated for each data item passed into the processor. "+
                    "The values of To, CC & BCC may change from message to message, but we do not want "+
                    "additional recipients to be added in the templates.";
           }
        }

        /// <summary>
        /// Called once per data item with the message already rendered from the template.
        /// </summary>
        protected override void ProcessOuput(MailMessage output, TemplateProcessorParameters parameters, object data)
        {
            var mailSender = MailSender.Value;

            string recipient = null;

            var secureMessageData = data as ISecureMessageData;

            if (secureMessageData != null)
            {
                recipient = secureMessageData.RecipientEmail;
            }
            else
            {
                // Reflection lookup by the exact name "Email"; a non-string value becomes null
                // through the as-cast.
                var propertyInfo = data.GetType().GetProperty("Email");

                if (propertyInfo == null)
                {
                    Log.Error("Could not find Recipient for email message");

                    Log.TraceFormat("Message Data\n Subject: {0}", output.Subject);
                }
                else
                {
                    recipient = propertyInfo.GetValue(data, null) as string;
                }
            }

            // When a recipient was found, To holds only that address and both CC and BCC are
            // emptied before sending.
            if (recipient != null)
            {
                output.To.Clear();
                output.To.Add(recipient);

                output.Bcc.Clear();
                output.CC.Clear();
            }

            mailSender.Send(output);
        }
    }
}
