using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.User
{
    /// <summary>
    /// An abstract event class for user events.
    /// </summary>
    public abstract class UserEventBase : IdentityPrincipalEventBase
    {
        /// <summary>
        /// Every user event needs a target, and this base class enforces it once for all its
        /// subclasses.
        /// </summary>
        private readonly IUser _targetUser;

        protected UserEventBase(IPrincipal activePrincipal, IUser targetUser) : base(activePrincipal)
        {
            // Null is rejected here, while the active principal may still be null.
            if (targetUser == null) 
                throw new ArgumentNullException("targetUser");

            _targetUser = targetUser;
        }

        /// <summary>
        /// Converts on each call, so the caller chooses the concrete user type.
        /// </summary>
        public T TargetUser<T>() where T : class, IUser
        {
            return EntityConverter.Convert<T>(_targetUser);
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} has failed to access a resource.
    /// </summary>
    public class AccessFailedEvent : UserEventBase
    {
        public AccessFailedEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was confirmed.
    /// </summary>
    public class ConfirmUserEvent : UserEventBase
    {
        public ConfirmUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was created.
    /// </summary>
    public class CreateUserEvent : UserEventBase
    {
        public CreateUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was deleted.
    /// </summary>
    public class DeleteUserEvent : UserEventBase
    {
        public DeleteUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was disabled.
    /// </summary>
    public class DisableUserEvent : UserEventBase
    {
        public DisableUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was enabled.
    /// </summary>
    public class EnableUserEvent : UserEventBase
    {
        public EnableUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} set a password.
    /// </summary>
    public class SetPasswordEvent : UserEventBase
    {
        public SetPasswordEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a user's password was removed.
    /// </summary>
    public class RemovePasswordEvent : SetPasswordEvent
    {
        /// <summary>
        /// Derives from SetPasswordEvent, so a handler for that type also receives removals.
        /// </summary>
        public RemovePasswordEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }
    
    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser}'s access to a resource was reset.
    /// </summary>
    public class ResetLockoutEvent : UserEventBase
    {
        public ResetLockoutEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} attempted to set their password but provided invalid
    /// credentials.
    /// </summary>
    public class SetPasswordFailedEvent : SetPasswordEvent
    {
        /// <summary>
        /// Also a SetPasswordEvent, so a handler on the base type sees failures as well and must
        /// check the exact type.
        /// </summary>
        public SetPasswordFailedEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// Carries the user's direct roles both before and after the change, so handlers can work out
    /// what was added or removed.
    /// </summary>
    public class SetUserDirectRolesEvent : UserEventBase
    {
        private readonly IEnumerable<IRole> _originalRoles;
        private readonly IEnumerable<IRole> _roles;

        public SetUserDirectRolesEvent(IPrincipal activePrincipal, IUser targetUser, IEnumerable<IRole> originalRoles, IEnumerable<IRole> roles) : base(activePrincipal, targetUser)
        {
            // Both sequences are required, though either may be empty.
            if (originalRoles == null)
                throw new ArgumentNullException("originalRoles");
            if (roles == null)
                throw new ArgumentNullException("roles");

            // Stored as given; both are enumerated lazily, only when their accessors are read.
            _originalRoles = originalRoles;
            _roles = roles;
        }

        /// <summary>
        /// The roles the user held directly before the change.
        /// </summary>
        public IEnumerable<T> OriginalRoles<T>() where T : class,IRole
        {
            return _originalRoles.Select(EntityConverter.Convert<T>);
        }

        /// <summary>
        /// The roles the user holds directly after the change.
        /// </summary>
        public IEnumerable<T> Roles<T>() where T : class,IRole
        {
            return _roles.Select(EntityConverter.Convert<T>);
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} attempted to update their password but provided
    /// invalid credentials.
    /// </summary>
    public class UpdatePasswordFailedEvent : SetPasswordEvent
    {
        /// <summary>
        /// A SetPasswordEvent subtype, so base-type handlers receive it too.
        /// </summary>
        public UpdatePasswordFailedEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} set a password.
    /// </summary>
    public class UpdatePasswordEvent : SetPasswordEvent
    {
        /// <summary>
        /// A SetPasswordEvent subtype, so a handler for set-password also runs on updates.
        /// </summary>
        public UpdatePasswordEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} was updated.
    /// </summary>
    public class UpdateUserEvent : UserEventBase
    {
        public UpdateUserEvent(IPrincipal activePrincipal, IUser targetUser)
            : base(activePrincipal, targetUser)
        {
        }
    }

    /// <summary>
    /// An event indicating that a user is locked out.
    /// </summary>
    public class UserLockedOutEvent : UserEventBase
    {
        /// <summary>
        /// The lockout end date of the user.
        /// </summary>
        public DateTimeOffset? LockoutEndDate { get; private set; }
        
        /// <summary>
        /// A null lockoutEndDate is stored as given.
        /// </summary>
        public UserLockedOutEvent(IPrincipal activePrincipal, IUser targetUser, DateTimeOffset? lockoutEndDate)
            : base(activePrincipal, targetUser)
        {
            LockoutEndDate = lockoutEndDate;
        }
    }
}
