using System.Collections.Generic;
using BelriZo.Business.Data;
using BelriZo.Business.Templates;

namespace BelriZo.Business.SelfServePasswordReset.Emails
{
    /// <summary>
    /// Sends reminders to users who have not yet enrolled in self-serve reset. The url is passed
    /// into both members so the message can carry the enrollment link the caller chooses.
    /// </summary>
    public interface IEnrollmentReminderEmailService
    {
        /// <summary>
        /// This function sends an email to the supplied list of emails, and imports the message data from the created EnrollmentReminderMessageData object.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="emails"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        bool Send(
            BelriZoDataContext dataContext,
            List<string> emails,
            string url);

        /// <summary>
        /// This function fetches reasonable default values for an EnrollmentReminderMessageData object populating it with all pertinent information,
        /// so the administrator can just modify the fields they want to change from the top.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        EnrollmentReminderMessageData GetBaseEmailMessage(BelriZoDataContext dataContext, string url);
    }
}
