/*
 * Turns a rendered email template into a MailMessage. Sender, recipient lists and subject are
 * copied from their parts, attachments come from file wrappers in the view model, and a plain-text
 * view is always added. When an HTML body part exists, images whose source uses the vfs scheme are
 * embedded as linked resources of the HTML view. The media type list supplies content types for
 * those images.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text.RegularExpressions;
using Pleasant.Logging;
using Pleasant.Net;

namespace Pleasant.Templating
{
    public class EmailTemplateRenderer:
        TemplateRenderer<EmailTemplateLayout, MailMessage>
    {
        private readonly IMediaTypeList _mediaTypeList;

        public EmailTemplateRenderer(ITemplateEngine engine, IMediaTypeList mediaTypeList): base(engine)
        {
            if(mediaTypeList==null) throw new ArgumentNullException("mediaTypeList");
            _mediaTypeList = mediaTypeList;
        }

        protected override MailMessage Build(RenderedTemplate renderedTemplate, object viewModel)
        {
            if(renderedTemplate==null) throw new ArgumentNullException("renderedTemplate");
            // At least one body part is required; a template with neither throws before any
            // message is built.
            if(!renderedTemplate.ContainsPart<EmailTextBodyContentPart>() &&
                !renderedTemplate.ContainsPart<EmailHtmlBodyContentPart>())
            {
                throw new TemplatingException(
                    "Cannot generate email from template. Template must have a text or html body.");
            }

            var message = new MailMessage();

            var from = renderedTemplate.Part<EmailFromContentPart>();
            // A blank sender leaves From unset; a malformed address makes the MailAddress
            // constructor throw.
            if(!string.IsNullOrWhiteSpace(from)) message.From = new MailAddress(from);

            var to = renderedTemplate.Part<EmailToListContentPart>();
            if(!string.IsNullOrWhiteSpace(to)) message.To.Add(to);

            var cz = renderedTemplate.Part<EmailCcListContentPart>();
            if(!string.IsNullOrWhiteSpace(cz)) message.CC.Add(cz);

            var bcc = renderedTemplate.Part<EmailBccListContentPart>();
            if(!string.IsNullOrWhiteSpace(bcc)) message.Bcc.Add(bcc);

            message.Subject = renderedTemplate.Part<EmailSubjectContentPart>();

            var files = renderedTemplate.Part<EmailAttachmentContentPart>();

            // Each attachment wraps the file's byte array in a MemoryStream and uses the file's
            // own name and content type.
            ProcessFileWrappers(files, viewModel, file =>
            {
                _logger.TraceFormat("Adding attachment: {0} ({1}) [{2} bytes]",
                    file.Filename, file.ContentType, file.Data.Length);

                message.Attachments.Add(new Attachment(
                    new MemoryStream(file.Data), file.Filename, file.ContentType));
            });

            // Add the text parts

            var altText = "This email is only available in HTML format.";
            // The plain-text view is added before the HTML view; in multipart/alternative the last
            // view is the preferred one, so HTML-capable clients show the HTML.
            if(renderedTemplate.ContainsPart<EmailTextBodyContentPart>())
                altText = renderedTemplate.Part<EmailTextBodyContentPart>();

            message.AlternateViews.Add(
                AlternateView.CreateAlternateViewFromString(altText, null, "text/plain"));

            // Without an HTML part the message has only the plain-text view.
            if(!renderedTemplate.ContainsPart<EmailHtmlBodyContentPart>()) return message;

            // Process the Html: images with a 'vfs:' source are embedded as linked resources and referenced by a 'cid:' content id.

            var body = renderedTemplate.Part<EmailHtmlBodyContentPart>();

            var linkedResources = new System.Collections.Generic.List<LinkedResource>();
            body = ProcessImgSrcVfs(body, (name, img) =>
            {
                // The media type is taken from the extension of the unchanged name.
                var mt = _mediaTypeList.NameForExtension(Path.GetExtension(name));

                // Each run of characters other than word characters, dots and underscores becomes
                // one underscore, e.g. "my logo (1).png" becomes "my_logo_1_.png".
                name = Regex.Replace(name, @"[^\w._]+", "_");

                var linkedRes = new LinkedResource(new MemoryStream(img))
                {
                    ContentId = name,
                    ContentType = new ContentType($"{mt}; name=\"{name}\"")
                };

                linkedResources.Add(linkedRes);

                // The returned cid reference replaces the image source and must equal the
                // ContentId set above so the HTML finds the resource.
                return "cid:" + name;
            });

            var alternateHtmlView = AlternateView.CreateAlternateViewFromString(body, null, "text/html");
            // The resources belong to the HTML view, so they travel with that alternative.
            linkedResources.ForEach(alternateHtmlView.LinkedResources.Add);
            message.AlternateViews.Add(alternateHtmlView);

            return message;
        }

        private static readonly ILog _logger = LogManager.GetCurrentClassLogger();
    }
}
