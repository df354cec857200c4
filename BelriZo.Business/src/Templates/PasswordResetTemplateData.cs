/*
 * Defines the password reset alert template for the templating system and the data object it
 * renders. PasswordResetTemplateData supplies default content for each template part, with
 * placeholders named after PasswordResetMessageData properties, along with a name, a description
 * and sample data. PasswordResetMessageData carries the values, and PasswordResetCredentialData
 * pairs an id with a name.
 */
using System;
using BeltaTor.Model;
using Pleasant.Templating;
using System.Web;
using BelriZo.Business.Data;
using BelriZo.Localization;

namespace BelriZo.Business.Templates
{
    public class PasswordResetTemplateData : ITemplateData
    {
        /// <summary>
        /// Both type properties name PasswordResetMessageData, so the template takes and produces
        /// the same type.
        /// </summary>
        public Type Accepts
        {
            get { return typeof(PasswordResetMessageData); }
        }

        public Type ConvertsTo
        {
            get { return typeof(PasswordResetMessageData); }
        }

        /// <summary>
        /// The recipient list, the subject and the HTML body each get a default; any other part
        /// type gets null.
        /// </summary>
        public string DefaultContent(ITemplatePart contentPart)
        {
            if (contentPart is EmailToListContentPart)
            {
                return "{{ RecipientEmail }}";
            }

            if (contentPart is EmailSubjectContentPart)
            {
                return "{{ Subject }}";
            }

            if (contentPart is HtmlContentPart)
            {
                // The placeholders in double braces match the message data's property names: User,
                // ResetTime and ChallengePolicy.
                return "\n<h3>Password Reset Alert</h3>\n<p>{{ User }} reset their password through the self-serve reset service at {{ ResetTime }}.</p>\n<p>You are receiving this message because they are a member of the challenge policy {{ ChallengePolicy }} which has been configured to alert you on these resets.</p>\n<p>Please refer to the log for more information.</p>";
            }

            return null;
        }

        public string Description
        {
            get
            {
                return "Message information for password reset alerts to be sent to Administrators.";
            }
        }

        public string Name
        {
            get
            {
                return "Password Reset Message";
            }
        }

        public object SampleData
        {
            get
            {
                // ResetTime is absent because it is computed when read.
                return new PasswordResetMessageData()
                {
                    User = "TestUser",
                    ChallengePolicy = "TestPolicy",
                    RecipientEmail = "test@test.com",
                    Subject = "Brightvault Password Server: Test Password Reset Alert"
                };
            }
        }
    }

    public class PasswordResetMessageData : ISecureMessageData
    {
        /// <summary>
        /// Returns the current time on every read, so the rendered value is the moment the property
        /// is read, not a stored reset time.
        /// </summary>
        public DateTimeOffset ResetTime
        {
            get
            {
                return DateTimeOffset.Now;
            }
        }
        public string User
        {
            get;
            set;
        }

        public string ChallengePolicy
        {
            get;
            set;
        }

        public string RecipientEmail
        {
            get;
            set;
        }

        public string Subject
        {
            get;
            set;
        }
    }

    public class PasswordResetCredentialData
    {
        public Guid Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }
    }
}
