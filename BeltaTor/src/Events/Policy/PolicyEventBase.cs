/*
 * Base for policy events that stores the affected policy as IUserPolicy next to the acting
 * principal. Each TargetPolicy call converts it to the requested type through EntityConverter. No
 * null check is made on the policy.
 */
namespace BeltaTor.Events.Policy
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public abstract class PolicyEventBase : IdentityPrincipalEventBase
    {
        private readonly IUserPolicy _targetPolicy;

        protected PolicyEventBase(IPrincipal activePrincipal, IUserPolicy targetPolicy)
            : base(activePrincipal)
        {
            _targetPolicy = targetPolicy;
        }

        public T TargetPolicy<T>() where T : class, IUserPolicy
        {
            return EntityConverter.Convert<T>(_targetPolicy);
        }
    }
}
