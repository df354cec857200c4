/*
 * Describes the enrollment reminder email template, which accepts and produces
 * EnrollmentReminderMessageData. DefaultContent gives template text for the recipient list,
 * subject and HTML body, filled from the matching message properties. Name, Description and
 * SampleData label and preview the template.
 */
using Pleasant.Templating;
using System;

namespace BelriZo.Business.Templates
{
    class EnrollmentReminderTemplateData : ITemplateData
    {
        public Type Accepts
        {
            get { return typeof(EnrollmentReminderMessageData); }
        }

        public Type ConvertsTo
        {
            get { return typeof(EnrollmentReminderMessageData); }
        }

        /// <summary>
        /// There is no attachment branch, so an attachment part falls through to null like any
        /// other part not listed.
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
            else if (contentPart is HtmlContentPart)
            {
                // This is a verbatim string, so the leading newline and the line breaks belong to
                // the returned HTML. {{ Url }} is the only per-message value in the body.
                return @"
<h3>Enrollment Reminder</h3>
<p>You are receiving this email as a reminder to enroll for the self-serve password reset service with Pleasant Password Server.</p>
<p>It only takes a few moments and it will allow you to recover your account - and your Windows logon - without contacting an administrator.</p>
<p>Follow the link below to start the process:</p>
<p>{{ Url }}</p>
<p>Thanks,</p>
<p>Pleasant Password Server</p>";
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
                return "Message information for self-serve reset enrollment reminders sent to users.";
            }
        }

        public string Name
        {
            get
            {
                return "Enrollment Reminder Message";
            }
        }

        public object SampleData
        {
            get
            {
                // Preview data; the subject wording here does not have to match the enrollment
                // text of the body.
                return new EnrollmentReminderMessageData()
                {
                    RecipientEmail = "test@test.com",
                    Subject = "Pleasant Password Server: Test Password Reset Alert",
                    Url = "https://localhost:10001/Answer"
                };
            }
        }
    }
}
