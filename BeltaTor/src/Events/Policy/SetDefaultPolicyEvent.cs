/*
 * Event for making a policy the default; it adds nothing beyond PolicyEventBase.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class SetDefaultPolicyEvent : PolicyEventBase
    {
        public SetDefaultPolicyEvent(IPrincipal activePrincipal, IUserPolicy targetPolicy) : base(activePrincipal, targetPolicy)
        {
        }
    }
}
