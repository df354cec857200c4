/*
 * Sends each MailMessage produced by the base template processor through an IMailSender. The
 * sender is held as a Lazy and resolved only when the first message is sent.
 */
using System;
using System.Net.Mail;
using Pleasant.Net.Mail;
using Pleasant.Templating.TypeMapping;

namespace Pleasant.Templating
{
    public class EmailTemplateProcessor:
        TemplateProcessor<TemplateProcessorParameters, MailMessage>
    {
        protected Lazy<IMailSender> MailSender { get; private set; }

        public EmailTemplateProcessor(ITemplateRepository templateRepository,
            Lazy<IMailSender> mailSender): base(templateRepository)
        {
            MailSender = mailSender;
        }

        [Obsolete("Use the constructor which explicitly specifies an IMailSender")]
        public EmailTemplateProcessor(ITemplateRepository templateRepository,
            Lazy<IPrimaryMailSender> primaryMailSender): base(templateRepository)
        {
            // Wrapping the primary sender in a new Lazy defers reading primaryMailSender.Value
            // until the first send, as the other constructor does.
            MailSender = new Lazy<IMailSender>(() => primaryMailSender.Value);
        }

        public override string Name => "Send Email(s) from Template";

        public override string Description =>
            "An email is generated for each data item passed into the processor.";

        protected override void ProcessOuput(MailMessage output, TemplateProcessorParameters parameters,
            object data)
        {
            // The first call here creates the sender; later calls reuse it.
            this.MailSender.Value.Send(output);
        }
    }
}
