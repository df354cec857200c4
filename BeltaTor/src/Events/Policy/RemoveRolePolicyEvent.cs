/*
 * Event for removing a role from a policy, carrying the principal, the policy and the role through
 * RolePolicyEventBase.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class RemoveRolePolicyEvent : RolePolicyEventBase
    {
        public RemoveRolePolicyEvent(IPrincipal activePrincipal, IUserPolicy targetPolicy, IRole targetRole) : base(activePrincipal, targetPolicy, targetRole)
        {
        }
    }
}
