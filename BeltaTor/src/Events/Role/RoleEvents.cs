using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.Role
{
    /// <summary>
    /// An event indicating that a user was added to a role.
    /// </summary>
    public class RoleAddUserEvent : RoleEventBase
    {
        /// <summary>
        /// Held as the base interface so any caller can later ask for the concrete user type it
        /// works with.
        /// </summary>
        private readonly IUser _user;

        /// <summary>
        /// The user is required, unlike the active principal, which may be null.
        /// </summary>
        public RoleAddUserEvent(IPrincipal activePrincipal, IRole targetRole, IUser user) : base(activePrincipal, targetRole)
        {
            if (user == null)
                throw new ArgumentNullException("user");

            _user = user;
        }

        /// <summary>
        /// Each call converts the stored user to the requested type, so a caller picks its own
        /// model type.
        /// </summary>
        public T User<T>() where T:class,IUser
        {
            return EntityConverter.Convert<T>(_user);
        }
    }

    /// <summary>
    /// An event indicating that a user was removed from a role.
    /// </summary>
    public class RoleRemoveUserEvent : RoleEventBase
    {
        /// <summary>
        /// Held as the base interface and converted on request, the same as in the add event.
        /// </summary>
        private readonly IUser _user;

        /// <summary>
        /// A null user is rejected here, while a null active principal is left to the base class.
        /// </summary>
        public RoleRemoveUserEvent(IPrincipal activePrincipal, IRole targetRole, IUser user) : base(activePrincipal, targetRole)
        {
            if (user == null)
                throw new ArgumentNullException("user");

            _user = user;
        }

        public T User<T>() where T : class, IUser
        {
            return EntityConverter.Convert<T>(_user);
        }
    }

    /// <summary>
    /// An event indicating that a role was created or modified.
    /// </summary>
    public class SaveRoleEvent : RoleEventBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveRoleEvent"/> class.
        /// </summary>
        /// <param name="activePrincipal">The principal responsible for the event. May be null.</param>
        /// <param name="targetRole">The role affected by the event's action.</param>
		public SaveRoleEvent(IPrincipal activePrincipal, IRole targetRole)
			: base(activePrincipal, targetRole)
		{
		}
	}

    /// <summary>
    /// An event indicating that a role was assigned children.
    /// </summary>
	public class SetRoleChildrenEvent : RoleEventBase
	{
        /// <summary>
        /// The sequence is kept as given, without being copied or enumerated, so later changes to
        /// the source show through.
        /// </summary>
        private readonly IEnumerable<IRole> _children;
         
        /// <summary>
        /// Initializes a new instance of the <see cref="SetRoleChildrenEvent"/> class.
        /// </summary>
        /// <param name="activePrincipal">The principal responsible for the event. May be null.</param>
        /// <param name="targetRole">The {BeltaTor.Model.Role} affected by the event's action.</param>
		public SetRoleChildrenEvent(IPrincipal activePrincipal, IRole targetRole, IEnumerable<IRole> children)
			: base(activePrincipal, targetRole)
		{
            // Null is rejected, but an empty sequence is allowed and means the role was left with
            // no children.
            if (children == null)
                throw new ArgumentNullException("children");

            _children = children;
		}

        /// <summary>
        /// Lazy: each conversion runs only when the result is enumerated, and again on every
        /// enumeration.
        /// </summary>
        public IEnumerable<T> Children<T>() where T : class, IRole
        {
            return _children.Select(EntityConverter.Convert<T>);
        }
	}

    /// <summary>
    /// An event indicating that a role's set of permissions was modified.
    /// </summary>
	public class SetRolePermissionsEvent : RoleEventBase
	{
        /// <summary>
        /// Gets the permissions this role was assigned.
        /// </summary>
        public IEnumerable<string> Permissions { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SetRolePermissionsEvent"/> class.
		/// </summary>
		/// <param name="activePrincipal">The principal responsible for the event. May be null.</param>
		/// <param name="targetRole">The role affected by the event's action.</param>
		/// <param name="permissions">The permissions the role was associated to.</param>
		public SetRolePermissionsEvent(IPrincipal activePrincipal, IRole targetRole, IEnumerable<string> permissions)
			: base(activePrincipal, targetRole)
		{
		    // An empty sequence is accepted and stands for a role left with no permissions.
		    if (permissions == null)
                throw new ArgumentNullException("permissions");

		    Permissions = permissions;
		}
	}
}
