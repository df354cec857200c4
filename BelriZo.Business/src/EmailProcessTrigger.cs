/*
 * Declares a processing trigger whose payload type is NotificationMessageData; it only overrides
 * Description and Name with fixed text.
 */
using Pleasant.Processing.Tasks;
using Pleasant.Processing.Triggers;
using BelriZo.Business.Templates;

namespace BelriZo.Business
{
    class EmailProcessTrigger : Trigger<NotificationMessageData>
    {
        public override string Description
        {
            get
            {
                return "Trigger used to send email messages";
            }
        }

        public override string Name
        {
            get
            {
                return "Email Processing Trigger";
            }
        }
    }
}
