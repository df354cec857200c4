/*
 * Event for deleting a user policy; its state and TargetPolicy access come from PolicyEventBase.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class DeletePolicyEvent : PolicyEventBase
    {
        public DeletePolicyEvent(IPrincipal activePrincipal, IUserPolicy targetPolicy) : base(activePrincipal, targetPolicy)
        {
        }
    }
}
