/*
 * Event for saving a user policy; all of its data lives in PolicyEventBase.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class SavePolicyEvent : PolicyEventBase
    {
        public SavePolicyEvent(IPrincipal activePrincipal, IUserPolicy targetPolicy) : base(activePrincipal, targetPolicy)
        {
        }
    }
}
