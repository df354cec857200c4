using System;
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.Security
{
    /// <summary>
    /// An abstract event class for security events.
    /// </summary>
    public abstract class SecurityEventBase : IdentityPrincipalEventBase
    {
        /// <summary>
        /// No null check is made here, unlike the user events, so a security event may carry no
        /// target user.
        /// </summary>
        private readonly IUser _targetUser;

        protected SecurityEventBase(IPrincipal activePrincipal, IUser targetUser) : base(activePrincipal)
        {
            _targetUser = targetUser;
        }

        /// <summary>
        /// The user that the action was taken on.
        /// </summary>
        public T TargetUser<T>() where T : class, IUser
        {
            // With no target user stored, this passes null on to the converter.
            return EntityConverter.Convert<T>(_targetUser);
        }
    }

    /// <summary>
    /// An event indicating that an email address was verified.
    /// </summary>
    public class EmailVerifiedEvent : SecurityEventBase
    {
        public EmailVerifiedEvent(IPrincipal activePrincipal, IUser targetUser) : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a user's password reset failed.
    /// </summary>
    public class PasswordResetFailedEvent : IdentityPrincipalEventBase
    {
        /// <summary>
        /// Only an id is kept, so the event can be raised when the reset failed and no user object
        /// is at hand.
        /// </summary>
        private readonly Guid _targetUserId;

        public PasswordResetFailedEvent(IPrincipal activePrincipal, Guid targetUserId) : base(activePrincipal)
        {
            _targetUserId = targetUserId;
        }

        /// <summary>
        /// Exposed as a method rather than a property, matching the other accessors on these
        /// events.
        /// </summary>
        public Guid TargetUserId()
        {
            return _targetUserId;
        }
    }


    /// <summary>
    /// An event indicating that a user's password was reset.
    /// </summary>
    public class PasswordResetEvent : SecurityEventBase
    {
        public PasswordResetEvent(IPrincipal activePrincipal, IUser targetUser) : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a phone number was verified.
    /// </summary>
    public class PhoneNumberVerifiedEvent : SecurityEventBase
    {
        public PhoneNumberVerifiedEvent(IPrincipal activePrincipal, IUser targetUser) : base(activePrincipal, targetUser)
        {
        }
    }
}
