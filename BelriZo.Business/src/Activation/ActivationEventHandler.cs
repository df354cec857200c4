/*
 * On each activation event, reapplies database settings from the current activation state: the
 * access-level and email-template restrictions, each given its edit flag plus the registration
 * flag, and the hide-tab setting from the reset-edition flag.
 */
using Pleasant.Activation.Events.Manager;
using Pleasant.Events.Domain;
using BelriZo.Business.Data;

namespace BelriZo.Business.Activation
{
    public class ActivationEventHandler : IDomainEventHandler<ActivateEvent>
    {
        public void Handle(ActivateEvent args)
        {
            DatabaseInitializer.RestrictAccessLevels(PasswordServerActivation.EditAccessLevels,
                PasswordServerActivation.IsRegistered);
            DatabaseInitializer.RestrictEmailTemplates(
                PasswordServerActivation.EditEmailTemplates, PasswordServerActivation.IsRegistered);
            DatabaseInitializer.SetHideTabSettings(PasswordServerActivation.IsResetEdition);
        }
    }
}
