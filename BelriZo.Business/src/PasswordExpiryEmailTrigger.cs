/*
 * Declares a processing trigger whose payload type is PasswordExpiryMessageData; its Description
 * and Name return the same text as EmailProcessTrigger.
 */
using Pleasant.Processing.Tasks;
using Pleasant.Processing.Triggers;
using BelriZo.Business.Templates;

namespace BelriZo.Business
{
    class PasswordExpiryEmailTrigger : Trigger<PasswordExpiryMessageData>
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
