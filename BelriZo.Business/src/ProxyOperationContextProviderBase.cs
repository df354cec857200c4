/*
 * Base for providers that build operation contexts on behalf of a caller. The GetContext overloads
 * start from a principal, a user name or a user entity. The name overload looks the user up and
 * hands it to the entity overload, which turns it into a claims identity. Both the principal and
 * entity overloads end in a BelriZoOperationContext over the shared ambient context.
 */
using System.Security.Claims;
using System.Security.Principal;
using BelriZo.Business.Data;
using Pleasant.Context;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;

namespace BelriZo.Business
{
    public abstract class ProxyOperationContextProviderBase
    {
        protected ProxyOperationContextProviderBase(IAmbientContext ambientContext,
                                                    IClaimsIdentityFactory identityFactory,
                                                    IUserLocator<IUser> userLocator)
        {
            AmbientContext = ambientContext;
            UserLocator = userLocator;
            IdentityFactory = identityFactory;
        }

        protected IAmbientContext AmbientContext { get; }
        protected IClaimsIdentityFactory IdentityFactory { get; }
        protected IUserLocator<IUser> UserLocator { get; }

        protected IBelriZoOperationContext GetContext(IPrincipal actingUser, AuditSessionType sessionType, string ip)
        {
            // A missing principal is replaced by one whose only claim is the name "anonymous", so
            // this overload always passes a principal on.
            if(actingUser == null)
            {
                var anon = new ClaimsIdentity();
                anon.AddClaim(new Claim(ClaimTypes.Name, "anonymous"));
                actingUser = anon.ToPrincipal();
            }

            return new BelriZoOperationContext(AmbientContext, actingUser, sessionType, ip);
        }

        protected IBelriZoOperationContext GetContext(string username, AuditSessionType sessionType, string ip)
        {
            using(var dataScope = new DataScope())
            {
                // The user is looked up inside its own data scope; when the lookup returns null,
                // the entity overload builds the context with a null identity.
                var user = UserLocator.FindByName(dataScope.Repository, username, false);
                return GetContext(user, sessionType, ip);
            }
        }

        protected IBelriZoOperationContext GetContext(IUser user, AuditSessionType sessionType, string ip)
        {
            ClaimsIdentity identity = null;
            if (user != null)
            {
                // The identity is built only for a real user; for null the context receives a null
                // identity.
                identity = IdentityFactory.Build(user, "BelriZoProxy");
            }
            return new BelriZoOperationContext(AmbientContext, identity, sessionType, ip);
        }
    }
}
