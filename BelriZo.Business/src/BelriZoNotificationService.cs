/*
 * Sends notification emails for an action on a credential object, but only while
 * PasswordServerRegistration.HasEnterpriseFeatures is true, which holds for enterprise licences
 * and also for unregistered installs. Send hands off to the base class, which picks recipients,
 * builds the messages and then calls SendMessages on a Task. SendMessages passes the batch to the
 * injected EmailTemplateProcessor, together with one parameter set shared by every send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Processing;
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using Pleasant.Templating;

namespace BelriZo.Business
{
    /// <summary>
    /// Service used for determining notification recipients and sending notifications.
    /// </summary>
    /// <example>
    /// new BelriZoNotificationService(new EmailTemplateProcessor()).Send(
    ///		dataContext,
    ///		credObject,
    ///		(trigger) => trigger.onUsageAttempt, 
    ///		"Proxy Server", 
    ///		"Used to retrieve password for endpoint"
    ///	);
    /// </example>
    public class BelriZoNotificationService : BelriZoNotificationServiceBase
    {
        private static readonly ILog Log = LogManager.GetLogger("NotificationLogger");

        /// <summary>
        /// Built once and reused for every batch; it names the email layout type and the template
        /// data type by their simple assembly-qualified names.
        /// </summary>
        private static readonly TemplateProcessorParameters DefaultTemplateProcessorParameter =
            new TemplateProcessorParameters
            {
                TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
                TemplateDataType = typeof(NotificationMessageTemplateData).SimpleAssemblyQualifiedName(),
            };
        protected EmailTemplateProcessor EmailProcessor { get; private set; }

        public BelriZoNotificationService(EmailTemplateProcessor emailProcessor)
        {
            // A processor is required up front, because SendMessages uses it with no null check.
            if (emailProcessor == null) throw new ArgumentNullException("emailProcessor");

            EmailProcessor = emailProcessor;
        }

        public override void Send(BelriZoDataContext dataContext, ICredentialObject credentialObject, System.Linq.Expressions.Expression<Func<INotificationTrigger, bool>> triggerSelector,
            string actionTitle, string usageComment = null)
        {
            // Without enterprise features nothing is built or sent, and the caller sees no error.
            if (PasswordServerRegistration.HasEnterpriseFeatures)
            {
                try
                {
                    base.Send(dataContext, credentialObject, triggerSelector, actionTitle, usageComment);
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed so the caller's action still completes. Only
                    // failures while the base builds the messages reach this catch, since
                    // SendMessages runs later on a Task the base starts.
                    Log.Error("Error sending notification", ex);
                }
            }
        }

        /// <summary>
        /// Sends the notification messages through the email processor.
        /// </summary>
        protected override void SendMessages(IEnumerable<NotificationMessageData> messages)
        {
            // An empty batch logs nothing and never reaches the processor.
            if (messages.Any())
            {
                Log.InfoFormat("Notification triggered {0} message(s) being sent", messages.Count());
                EmailProcessor.Execute(DefaultTemplateProcessorParameter, new SimpleEnumerableDataSourceFactory<NotificationMessageData>(messages));
            }
        }
    }
}
