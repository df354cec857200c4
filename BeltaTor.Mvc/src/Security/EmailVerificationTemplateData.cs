/*
 * Default registration-verification email template. DefaultContent picks starting text by checking
 * the content part's type in order: recipient list, subject, plain-text body, then HTML body. Each
 * {{…}} placeholder names a property of EmailVerificationInfo: Email, DisplayName, ConfirmUrl or
 * Expires.
 */
using Pleasant.Templating;

namespace BeltaTor.Mvc.Security
{
  /// <summary>
  /// Defines a base implementation of template data for registration email verification
  /// messages.
  /// </summary>
  public class EmailVerificationTemplateData : SimpleTemplateData<EmailVerificationInfo>
  {
    /// <inheritdoc/>
    public override string Name
    {
      get { return "User Confirmation"; }
    }

    /// <inheritdoc/>
    public override string Description
    {
      get { return "User confirmation URL and information"; }
    }

    /// <inheritdoc/>
    public override string DefaultContent(ITemplatePart contentPart)
    {
      if (contentPart is EmailToListContentPart)
      {
        return "{{Email}}";
      }

      if (contentPart is SubjectContentPart)
      {
        return "{{DisplayName}} please verify your account";
      }

      if (contentPart is EmailTextBodyContentPart)
      {
        // The text body cannot hold a link, so it asks the reader to copy ConfirmUrl into a
        // browser. The expiry is shown from Expires.
        return "Thank you for registering your account.\r\n"
          + "Please copy the following link into your browser to verify your account.\r\n"
          + "\r\n"
          + "{{ConfirmUrl}}\r\n"
          + "\r\n"
          + "This verification link will expire: {{Expires}}\r\n";
      }

      if (contentPart is EmailHtmlBodyContentPart)
      {
        // The HTML body uses ConfirmUrl both as the href and as the visible link text, so the
        // address can still be copied.
        return "<p>\r\n"
          + "Thank you for registering your account.\r\n"
          + "Please click the following link, or copy it into your browser, to verify your account.\r\n"
          + "</p>\r\n"
          + "<p>\r\n"
          + "<a href=\"{{ConfirmUrl}}\">{{ConfirmUrl}}</a>\r\n"
          + "</p>\r\n"
          + "<p>\r\n"
          + "This verification link will expire: {{Expires}}\r\n"
          + "</p>\r\n";
      }

      // Any other part type gets null, meaning this class supplies no default text for it.
      return null;
    }
  }
}
