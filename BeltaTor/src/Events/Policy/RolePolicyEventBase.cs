/*
 * Adds a target role to policy events, stored as IRole and converted on request through
 * EntityConverter. Unlike RoleEventBase, it accepts a null role.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public abstract class RolePolicyEventBase : PolicyEventBase
    {
        private readonly IRole _targetRole;

        protected RolePolicyEventBase(IPrincipal activePrincipal, IUserPolicy targetPolicy, IRole targetRole)
            : base(activePrincipal, targetPolicy)
        {
            _targetRole = targetRole;
        }

        public T TargetRole<T>() where T : class, IRole
        {
            return EntityConverter.Convert<T>(_targetRole);
        }
    }
}
