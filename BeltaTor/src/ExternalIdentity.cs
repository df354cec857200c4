/*
 * Turns an external ClaimsIdentity into a login key, a default user name and an email. Because the
 * constructor is private, Create is the only way to get an instance.
 */
using System.Security.Claims;
using Pleasant.Extensions;

namespace BeltaTor
{
    public class ExternalIdentity
    {
        private ExternalIdentity()
        {
        }

        public ExternalLoginInfo Login { get; private set; }
        public string DefaultUserName { get; private set; }
        public string Email { get; private set; }
        public ClaimsIdentity Identity { get; private set; }

        public static ExternalIdentity Create(ClaimsIdentity identity)
        {
            Claim claim = identity.FindFirst(ClaimTypes.NameIdentifier);
            // With no name-identifier claim there is no login key, so Create returns null instead
            // of an instance.
            if (claim == null)
            {
                return null;
            }

            // Spaces are removed from the name, so "Site Admin" becomes "SiteAdmin", and a null
            // name gives an empty string.
            return new ExternalIdentity
            {
                Identity = identity,
                Login = new ExternalLoginInfo(claim.Issuer, claim.Value),
                DefaultUserName = (identity.Name ?? string.Empty).Replace(" ", ""),
                Email = identity.FindFirstClaimValue(ClaimTypes.Email)
            };
        }
    }
}
