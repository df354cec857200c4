/*
 * Base for role events. The constructor throws ArgumentNullException for a null role. Each
 * TargetRole call converts the stored IRole to the requested type through EntityConverter.
 */
namespace BeltaTor.Events.Role
{
    using System;
    using System.Security.Principal;

    using BeltaTor.Model;

    public abstract class RoleEventBase : IdentityPrincipalEventBase
    {
        private readonly IRole _targetRole;

        protected RoleEventBase(IPrincipal activePrincipal, IRole targetRole)
            : base(activePrincipal)
        {
            if (targetRole == null)
            {
                throw new ArgumentNullException("targetRole");
            }
            _targetRole = targetRole;
        }

        public T TargetRole<T>() where T : class, IRole
        {
            return EntityConverter.Convert<T>(_targetRole);
        }
    }
}
