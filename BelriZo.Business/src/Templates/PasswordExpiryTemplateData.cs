/*
 * Describes the password expiry email template, which accepts and produces
 * PasswordExpiryMessageData. Unlike the other templates here, its subject default is fixed text
 * around the credential name, not a {{ Subject }} placeholder, since the data class has no Subject
 * property.
 */
using Pleasant.Templating;
using System;
using System.Resources;

namespace BelriZo.Business.Templates
{
    public class PasswordExpiryTemplateData : ITemplateData
    {
        public Type Accepts
        {
            get { return typeof(PasswordExpiryMessageData); }
        }

        public Type ConvertsTo
        {
            get { return typeof(PasswordExpiryMessageData); }
        }

        /// <summary>
        /// Only the recipient list, subject and HTML body get defaults; any other part type returns
        /// null.
        /// </summary>
        public string DefaultContent(ITemplatePart contentPart)
        {
            if (contentPart is EmailToListContentPart)
            {
                return "{{ RecipientEmail }}";
            }
            else if (contentPart is EmailSubjectContentPart)
            {
                return "Credential {{ CredentialObject.Name }} almost expired";
            }
            else if (contentPart is HtmlContentPart)
            {
                // Uses the string helpers rather than the raw TimeSpan and DateTimeOffset, so the
                // body shows whole days and the fixed date format.
                return "<h3>{{ Notification.Name }}: Credential Near Expiration</h3>\r\n" +
                        "<p>The credential '{{ CredentialObject.Name }}' will expire in {{ ExpireLeadTimeString }} days on {{ ExpireDateString }}.";
            }
            else
            {
                return null;
            }
        }

        public string Description
        {
            get
            {
                return "Message information for Password Expiry Notifications";
            }
        }

        public string Name
        {
            get
            {
                return "Password Expiry Message";
            }
        }

        public object SampleData
        {
            get
            {
                // Both lead time and expiry are seven days out, so a preview reads "7 days".
                return new PasswordExpiryMessageData()
                {
                    RecipientEmail = "test@example.com",
                    Notification = new NamedData() { Id = Guid.Empty, Name = "Notification" },
                    ExpireLeadTime = TimeSpan.FromDays(7),
                    CredentialObject = new NamedData() { Id = Guid.Empty, Name = "Credential" },
                    ExpireDate = DateTimeOffset.Now.AddDays(7)
                };
            }
        }
    }
}
