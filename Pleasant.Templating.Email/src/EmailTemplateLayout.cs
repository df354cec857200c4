
/*
 * Defines the email template layout: the ordered set of parts an email template is made of, namely
 * sender, To, CC and Bcc lists, subject, plain-text and HTML bodies, attachments, and a
 * conditional render part. EmailTemplateRenderer looks these parts up by their class to fill in a
 * MailMessage, so the part classes act as keys as well as carrying the name and description shown
 * for each part. CC and Bcc share one base class, so they keep the same description and
 * constructor arguments.
 */
namespace Pleasant.Templating
{
    public class EmailTemplateLayout: ITemplateLayout
    {
        public virtual string Name => "Email";
        public virtual string Description => "A template for an HTML-formatted email.";

        public virtual System.Collections.Generic.IEnumerable<ITemplatePart> Parts
        {
            get
            {
                // Each read builds a new array with new part instances, so callers never share
                // part objects; the order of the list is the order of the parts.
                return new ITemplatePart[]
                {
                    new EmailFromContentPart()
                    , new EmailToListContentPart()
                    , new EmailCcListContentPart()
                    , new EmailBccListContentPart()
                    , new EmailSubjectContentPart()
                    , new EmailTextBodyContentPart()
                    , new EmailHtmlBodyContentPart()
                    , new EmailAttachmentContentPart()
                    , new EmailRenderPart()
                };
            }
        }
    }

    public class EmailFromContentPart: TextContentPart
    {
        public EmailFromContentPart(): base(254, false) { }
        public override string Name => "From";
        public override string Description => "Leave blank to use system-configured sender address.";
    }

    /// <summary>
    /// Unlike CC and Bcc, the To list derives from DestinationContentPart, so its base behaviour
    /// differs from theirs even though its description is the same.
    /// </summary>
    public class EmailToListContentPart: DestinationContentPart
    {
        public EmailToListContentPart(): base(null) { }
        public override string Name => "To";

        public override string Description => "A comma separated list of email recipients.";
    }

    /// <summary>
    /// Changing this description or base call changes both the CC and the Bcc parts.
    /// </summary>
    public abstract class AdditionalEmailAddressListContentPart: TextContentPart
    {
        protected AdditionalEmailAddressListContentPart(): base(null, false) { }
        public override string Description => "A comma separated list of email recipients.";
    }

    public class EmailCcListContentPart: AdditionalEmailAddressListContentPart
    {
        public override string Name => "CC";
    }

    public class EmailBccListContentPart: AdditionalEmailAddressListContentPart
    {
        public override string Name => "Bcc";
    }

    public class EmailSubjectContentPart: SubjectContentPart
    {
        public override string Name => "Subject";
        public override string Description => null;
        public EmailSubjectContentPart(): base(null) { }
    }

    public class EmailTextBodyContentPart: TextBodyContentPart
    {
        public override string Name => "Text Only Message";

        public override string Description =>
            "This message appears if the recipient can't view HTML-formatted emails.";

        /// <summary>
        /// Same text as the fallback the renderer uses when a template has no text body part.
        /// </summary>
        public override string DefaultContent => "This email is only available in HTML format.";

        public EmailTextBodyContentPart(): base(null) { }
    }

    public class EmailHtmlBodyContentPart: HtmlContentPart
    {
        public override string Name => "Message";
        public override string Description => null;
    }

    /// <summary>
    /// The renderer passes this part's rendered content to ProcessFileWrappers to build the message
    /// attachments.
    /// </summary>
    public class EmailAttachmentContentPart: TemplatePart
    {
        public EmailAttachmentContentPart(): base(false) { }
        public override string Name => "Attachments";

        public override string Description =>
            "Add attachments of FileWrapper type from the data list on the side.";
    }

    public class EmailRenderPart: ConditionalRenderPart
    {
        public override string Name => "Send Email?";
    }
}
