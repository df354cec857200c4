/*
 * Declares the trigger carrying PasswordResetMessageData; it sets only a name and description and
 * inherits all other behaviour from Trigger.
 */
using BelriZo.Business.Templates;
using Pleasant.Context;
using Pleasant.Processing;

namespace BelriZo.Business.SelfServePasswordReset.Emails
{
    internal class PasswordResetEmailTrigger : Trigger<PasswordResetMessageData>
    {
        public override string Name => 
            "Password Reset Email Trigger";

        public override string Description => 
            "Triggered by the self-serve password reset process.";
    }
}
