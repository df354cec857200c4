/*
 * Sends enrollment reminder emails by building one base message from a fixed subject and the given
 * URL, then firing a processing-engine trigger whose data source yields one message per recipient
 * address. Send fires the trigger whether or not SMTP is set up, and only afterwards reports
 * whether an SMTP configuration exists and is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Templates;
using Pleasant;
using MelveTec;
using Pleasant.Processing;
using Pleasant.Processing.Triggers;
using Pleasant.Registration;

namespace BelriZo.Business.SelfServePasswordReset.Emails
{
    /// <summary>
    /// The trigger type passed to FireTrigger; it supplies only the name and description for
    /// enrollment reminder runs.
    /// </summary>
    class EnrollmentEmailProcessTrigger : Pleasant.Processing.Triggers.Trigger<EnrollmentReminderMessageData>
    {

        public override string Description
        {

            get { return $"Trigger used to send enrollment reminder emails."; }

        }



        public override string Name
        {

            get { return "Enrollment Reminder Trigger"; }

        }

    }

    public class EnrollmentReminderEmailService : IEnrollmentReminderEmailService
    {
        protected readonly Lazy<IProcessingEngine> _engine;
        private readonly IBelriZoBusinessLayer _bl;

        /// <summary>
        /// Only the engine is null-checked; because it is lazy, the engine itself is first resolved
        /// when Send runs.
        /// </summary>
        public EnrollmentReminderEmailService(Lazy<IProcessingEngine> engine, IBelriZoBusinessLayer bl)
        {
            if (engine == null)
                throw new ArgumentNullException("engine");
            _engine = engine;
            _bl = bl;
        }

        /// <summary>
        /// Returns false both when no SMTP configuration is stored and when one exists but is
        /// disabled.
        /// </summary>
        private bool HasEnabledSmtpConfig(BelriZoDataContext dataContext)
        {
            var smtpConfig = _bl.ReadSmtpConfig(dataContext);
            return smtpConfig != null && smtpConfig.Enabled;
        }

        public bool Send(BelriZoDataContext dataContext, List<string> emails, string url)
        {
            var message = GetBaseEmailMessage(dataContext, url);
            // Each address gets its own message that shares the base subject and URL; an empty
            // list yields an empty sequence, and the Select is deferred until the data source
            // enumerates it.
            var data = emails.Select(email => new EnrollmentReminderMessageData {RecipientEmail = email, Subject = message.Subject, Url = message.Url});
            _engine.Value.FireTrigger<EnrollmentEmailProcessTrigger>(new SimpleEnumerableDataSourceFactory<EnrollmentReminderMessageData>(data));
            // The result depends only on SMTP state, not on how many messages were queued.
            return HasEnabledSmtpConfig(dataContext);
        }

        public EnrollmentReminderMessageData GetBaseEmailMessage(BelriZoDataContext dataContext, string url)
        {
            var message = new EnrollmentReminderMessageData
                          {Subject = "Pleasant Password Server: Self-serve Reset Enrollment Reminder", Url = url};
            return message;
        }

	}

}
