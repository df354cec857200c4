/*
 * Declares the trigger carrying EnrollmentReminderMessageData; it sets only a name and description
 * and inherits all other behaviour from Trigger.
 */
using BelriZo.Business.Templates;
using Pleasant.Context;
using Pleasant.Processing;

namespace BelriZo.Business.SelfServePasswordReset.Emails
{
    internal class EnrollmentReminderEmailTrigger : Trigger<EnrollmentReminderMessageData>
    {
        public override string Name => 
            "Enrollment Reminder Email Trigger";

        public override string Description => 
            "Triggered by the enrollment reminder service.";
    }
}
