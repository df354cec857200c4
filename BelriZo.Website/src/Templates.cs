/*
 * Defines two mail templates, email confirmation and password reset, each as an info class plus a
 * template data class. Each info class fills DisplayName and an absolute https link to an Account
 * action that carries the user id and token, and exposes the stored Email as RecipientEmail. Each
 * template data class gives a name, a description and default text for each content part. The
 * {{...}} placeholders in that text name info properties such as Email, DisplayName, ConfirmUrl,
 * ResetUrl and Expires.
 */
using Pleasant.Web.Mvc;
using System;
using System.Linq;
using Pleasant.Templating;
using BeltaTor.Model;
using System.Web.Mvc;
using BelriZo.Business.Templates;

namespace BelriZo.Website
{
    #region Email Confirmation

    public class PasswordManagerEmailVerificationInfo : BeltaTor.Mvc.Security.EmailVerificationInfo, ISecureMessageData
    {
        protected override void LoadCustomData(IUser user, UrlHelper urlHelper)
        {
            // A null user fails at once, before any route value is built.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // A null, empty or whitespace-only display name falls back to the user name.
            DisplayName = String.IsNullOrWhiteSpace(user.DisplayName) ? user.UserName : user.DisplayName;

            //Create full URL
            System.Web.Routing.RouteValueDictionary values = new System.Web.Routing.RouteValueDictionary();
            values["Area"] = "";
            values["Id"] = user.Id;
            values["Token"] = this.Token;

            //Add email to querystring if it DIFFERS from the existing email
            //This will ensure that the user will be presented with a 'confirm' email action after registration, but not after a change of email
            if (!String.Equals(user.Email, this.Email, StringComparison.InvariantCultureIgnoreCase))
            {
                values["Email"] = this.Email;
            }

            // Passing a protocol makes Action return an absolute URL, which a link opened from a
            // mail needs.
            this.ConfirmUrl = urlHelper.Action("ConfirmEmail", "Account", values, "https");
        }

        /// <summary>
        /// Returns the base Email, the address being confirmed, not user.Email, which may differ.
        /// </summary>
        public string RecipientEmail { get { return base.Email; } }
    }

    public class PasswordManagerEmailVerificationTemplateData : SimpleTemplateData<PasswordManagerEmailVerificationInfo>
    {
        public override string Name
        {
            get { return "User Email Confirmation"; }
        }

        public override string Description
        {
            get { return "Confirms ownership of an email address. Sent when a user changes their email and clicks the 'confirm' link on the profile."; }
        }

        public override string DefaultContent(ITemplatePart contentPart)
        {
            // Each content part type has its own default, and the recipient list is the info's
            // Email.
            if (contentPart is EmailToListContentPart)
            {
                return "{{Email}}";
            }
            else if (contentPart is SubjectContentPart)
            {
                return "{{DisplayName}} please verify your account";
            }
            else if (contentPart is EmailTextBodyContentPart)
            {
                return "Thank you for registering your account.\n"
                + "Please copy the following link into your browser to verify your account.\n\n"
                + "{{ConfirmUrl}}\n\n"
                + "This verification link will expire: {{Expires}}\n";
            }
            else if (contentPart is EmailHtmlBodyContentPart)
            {
                return "<p>\n"
                + "Thank you for registering your account.\n"
                + "Please click the following link, or copy it into your browser, to verify your account.\n"
                + "</p>\n"
                + "<p>\n"
                + "<a href=\"{{ConfirmUrl}}\">{{ConfirmUrl}}</a>\n"
                + "</p>\n"
                + "<p>\n"
                + "This verification link will expire: {{Expires}}\n"
                + "</p>\n";
            }

            // Any other part type gets null.
            return null;
        }
    }

    #endregion

    #region Password Reset

    public class PasswordManagerPasswordResetInfo : BeltaTor.Mvc.Security.PasswordResetInfo, ISecureMessageData
    {
        protected override void LoadCustomData(IUser user, UrlHelper urlHelper)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // As in the confirmation info, a blank display name falls back to the user name.
            DisplayName = String.IsNullOrWhiteSpace(user.DisplayName) ? user.UserName : user.DisplayName;

            //Create full URL
            System.Web.Routing.RouteValueDictionary values = new System.Web.Routing.RouteValueDictionary();
            values["Area"] = "";
            values["Id"] = user.Id;
            values["Token"] = this.Token;

            // Uses the same route values as the confirmation link but never adds an Email value,
            // so the link carries only the id and token.
            this.ResetUrl = urlHelper.Action("ResetPassword", "Account", values, "https");
        }

        public string RecipientEmail { get { return base.Email; } }
    }

    public class PasswordManagerPasswordResetTemplateData : SimpleTemplateData<PasswordManagerPasswordResetInfo>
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
        /// The defaults are chosen by content part type; the reset text uses ResetUrl where the
        /// confirmation text uses ConfirmUrl.
        /// </summary>
        public override string DefaultContent(ITemplatePart contentPart)
        {
            if (contentPart is EmailToListContentPart)
            {
                return "{{Email}}";
            }
            else if (contentPart is SubjectContentPart)
            {
                return "{{DisplayName}} Password Reset";
            }
            else if (contentPart is EmailTextBodyContentPart)
            {
                return "A password reset has been requested for your account.\n"
                + "If you did not request a password reset then ignore this email.\n\n"
                + "To reset your password please copy the following URL into your browser.\n\n"
                + "{{ResetUrl}}\n\n"
                + "This reset URL will expire: {{Expires}}\n";
            }
            else if (contentPart is EmailHtmlBodyContentPart)
            {
                return "<p>\n"
                + "A password reset has been requested for your account.<br/>\n"
                + "If you did not request a password reset then ignore this email.\n"
                + "</p>\n"
                + "<p>\n"
                + "Please click the following link, or copy it into your browser, to verify your account.\n"
                + "</p>\n"
                + "<p>\n"
                + "<a href=\"{{ResetUrl}}\">{{ResetUrl}}</a>\n"
                + "</p>\n"
                + "<p>\n"
                + "This reset link will expire: {{Expires}}<br />\n"
                + "</p>\n";
            }

            // Unknown part types get null, as in the confirmation template.
            return null;
        }
    }

    #endregion
}
