/*
 * Records a user's login-related flags once, at construction, from the user record and the
 * identity configuration. Each confirmation flag is set only when the configuration requires that
 * kind of confirmation and the user does not yet have it.
 */
namespace BeltaTor.Model
{
    public class UserStatus
    {
        public bool IsDisabled { get; protected set; }
        public bool IsLockedOut { get; protected set; }
        public bool IsDisconnected { get; protected set; }

        public bool RequiresEmailConfirmation { get; protected set; }
        public bool RequiresManualConfirmation { get; protected set; }

        /// <summary>
        /// IsDisconnected is recorded but plays no part in this rule; subclasses may override it.
        /// </summary>
        public virtual bool CanLogIn => !IsDisabled && !IsLockedOut && !RequiresManualConfirmation && !RequiresEmailConfirmation;

        public UserStatus(IUser user, IIdentityConfiguration configuration)
        {
            IsDisabled = user.Info.Disabled;
            IsLockedOut = user.IsLockedOut();
            IsDisconnected = user.IsDisconnected();
            RequiresEmailConfirmation = configuration.EmailConfirmationRequired && !user.Info.EmailConfirmed;
            RequiresManualConfirmation = configuration.ManualConfirmationRequired && !user.Info.RegistrationConfirmed;
        }
    }
}
