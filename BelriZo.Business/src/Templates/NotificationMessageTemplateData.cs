/*
 * Describes the administrator notification template, which accepts and produces
 * NotificationMessageData. DefaultContent returns template text per email part. The HTML body
 * gains a usage comment line only when activation reports the RequireComments feature. Name,
 * Description and SampleData label and preview the template.
 */
using Pleasant.Templating;
using BelriZo.Business.Data;
using System;
using System.Resources;

namespace BelriZo.Business.Templates
{
    public class NotificationMessageTemplateData : ITemplateData
    {
        public Type Accepts
        {
            get { return typeof(NotificationMessageData); }
        }

        public Type ConvertsTo
        {
            get { return typeof(NotificationMessageData); }
        }

        /// <summary>
        /// Branch order matters: the feature-gated HTML branch must stay before the plain
        /// HtmlContentPart branch. Otherwise the plain branch would always match first, and the
        /// comment line would never appear.
        /// </summary>
        public string DefaultContent(ITemplatePart contentPart)
        {
            if (contentPart is EmailToListContentPart)
            {
                return "{{ RecipientEmail }}";
            }
            else if (contentPart is EmailSubjectContentPart)
            {
                return "{{ Subject }}";
            }
            else if (contentPart is HtmlContentPart && PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments))
            {
                // Same as the plain body plus the Usage Comment line.
                // TriggeringCredentialObject.Name reads the name through the nested NamedData.
                return "<h3>Notification(s) Triggered</h3>\r\n" +
                        "<p>At Time {{ TriggerTime }} the User \"{{ TriggeringUser }}\" did the following action: </p>\r\n" +
                        "<p>{{ TriggerAction }}</p>\r\n" +
                        "<p>To the Entry/Folder : {{ TriggeringCredentialObject.Name }} </p>\r\n" +
                        "<p>Usage Comment : {{ UsageComment }} </p>\r\n" +
                        "<p>Please Refer to the Logging Page for more information</p>";
            }
            else if (contentPart is HtmlContentPart)
            {
                // Used for HTML parts when the feature check fails, so UsageComment is not shown
                // even if it is set.
                return "<h3>Notification(s) Triggered</h3>\r\n" +
                        "<p>At Time {{ TriggerTime }} the User \"{{ TriggeringUser }}\" did the following action: </p>\r\n" +
                        "<p>{{ TriggerAction }}</p>\r\n" +
                        "<p>To the Entry/Folder : {{ TriggeringCredentialObject.Name }} </p>\r\n" +
                        "<p>Please Refer to the Logging Page for more information</p>";
            }
            else
            {
                // Part types not listed get no default.
                return null;
            }
        }

        public string Description
        {
            get
            {
                return "Message information for Notifications to be sent to Administrators";
            }
        }

        public string Name
        {
            get
            {
                return "Notification Message";
            }
        }

        public object SampleData
        {
            get
            {
                // The sample leaves UsageComment unset. TriggerTime needs no value because it is
                // computed on read.
                return new NotificationMessageData()
                {
                    TriggeringUser = "TestUser",
                    TriggeringCredentialObject = new NamedData() { Id = Guid.Empty, Name = "Test Credential" },
                    TriggerAction = "Test Action",
                    RecipientEmail = "test@test.com",
                    Subject = "Pleasant Password Server: Test Notification Message"
                };
            }
        }
    }
}
