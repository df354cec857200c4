/*
 * Event for deleting a role; the role and the principal are kept by RoleEventBase.
 */
namespace BeltaTor.Events.Role
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class DeleteRoleEvent : RoleEventBase
    {
        public DeleteRoleEvent(IPrincipal activePrincipal, IRole targetRole) : base(activePrincipal, targetRole)
        {
        }
    }
}
