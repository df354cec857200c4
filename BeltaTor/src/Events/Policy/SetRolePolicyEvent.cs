using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.Policy
{
    /// <summary>
    /// An event indicating that a role's policy was set.
    /// </summary>
	public class SetRolePolicyEvent : RolePolicyEventBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SetRolePolicyEvent"/> class.
        /// </summary>
        /// <param name="activePrincipal">The principal responsible for the event. May be null.</param>
        /// <param name="targetPolicy">The role's policy.</param>
        /// <param name="targetRole">The role that this policy applies to.</param>
		public SetRolePolicyEvent(IPrincipal activePrincipal, IUserPolicy targetPolicy, IRole targetRole)
			: base(activePrincipal, targetPolicy, targetRole)
		{
		}
	}
}
