/*
 * Holds the recipient, subject and link placed into an enrollment reminder email.
 */
namespace BelriZo.Business.Templates
{
    public class EnrollmentReminderMessageData : ISecureMessageData
    {
        public string RecipientEmail { get; set; }
        public string Subject { get; set; }

        public string Url { get; set; }
    }
}
