/*
 * Supplies the "Password Reset" template type for PasswordResetInfo. DefaultContent returns
 * starter text for each email part, using {{...}} placeholders such as Username, ResetUrl and
 * Expires.
 */
using System.Security.Cryptography;
using BeltaTor.Model;
using Pleasant.Templating;

namespace BeltaTor.Mvc.Security
{
    public class PasswordResetTemplateData : SimpleTemplateData<PasswordResetInfo>
    {
        public override string Name
        {
            get { return "Password Reset"; }
        }

        public override string Description
        {
            get { return "User password reset URL and information"; }
        }

        /// <summary>
        /// Checks the part's type in turn. The recipient list gets the user's email, the subject
        /// gets a subject line naming the user, and the text and HTML bodies get the reset
        /// messages. Any other part gets null.
        /// </summary>
        public override string DefaultContent(ITemplatePart contentPart)
        {
            var emailTo = contentPart as EmailToListContentPart;
            if (emailTo != null) return "{{Email}}";
            var subject = contentPart as SubjectContentPart;
            if (subject != null) return "{{DisplayName}} Password Reset";
            var textBody = contentPart as EmailTextBodyContentPart;
            if (textBody != null)
                return
                    "A password reset has been requested for your account with username {{Username}}.\r\nIf you did not request a password reset then ignore this email.\r\n\r\nTo reset your password please copy the following URL into your browser.\r\n\r\n{{ResetUrl}}\r\n\r\nThis reset URL will expire: {{Expires}}\r\n";

            var htmlBody = contentPart as EmailHtmlBodyContentPart;
            // The HTML body uses the reset URL both as the link target and as its visible text, so
            // the address can be copied as well as clicked.
            if (htmlBody != null)
                return
                    "<p>\r\nA password reset has been requested for your account with username <b>{{Username}}</b>.<br/>\r\nIf you did not request a password reset then ignore this email.\r\n</p>\r\n<p>\r\nPlease click the following link, or copy it into your browser, to verify your account.\r\n</p>\r\n<p>\r\n<a href=\"{{ResetUrl}}\">{{ResetUrl}}</a>\r\n</p>\r\n<p>\r\nThis reset link will expire: {{Expires}}<br />\r\n</p>\r\n";
            return null;
        }
    }
}
