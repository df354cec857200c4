/*
 * Declares a trigger carrying NotificationMessageData; it supplies only a name and description and
 * inherits everything else from Trigger.
 */
using BelriZo.Business.Templates;
using Pleasant.Processing;
using Pleasant.Templating;

namespace BelriZo.Business
{
    internal class EmailNotificationTrigger : Trigger<NotificationMessageData>
    {
        public override string Name => "Email Notification Trigger";

        public override string Description => "Email notification logic fires this trigger.";
    }
}
