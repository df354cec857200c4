/*
 * Extension methods that read a principal's user id, user name and roles from its claims. A role
 * claim counts as local when its issuer is ClaimsIdentity.DefaultIssuer and as external for any
 * other issuer. The obsolete overloads return claim values as strings, the generic ones parse the
 * values as Guids and load matching TRole rows from a DataRepository, and HasRole compares a
 * role's Id string with claim values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Security.Principal;
using MelveTec;
using BeltaTor.Localization;
using BeltaTor.Model;

namespace Pleasant.Extensions
{
    public static class PrincipalExtensions
    {
        public static Guid? GetUserId(this IPrincipal principal)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            // A principal without an identity gives null instead of throwing; otherwise the
            // IIdentity extension produces the id.
            return principal.Identity == null ? (Guid?)null : principal.Identity.GetUserId();
        }

        public static string GetUserName(this IPrincipal principal)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            // As with GetUserId, a missing identity gives null.
            return principal.Identity == null ? null : principal.Identity.GetUserName();
        }

        [Obsolete("Use the overload that returns IRole objects")]
        public static IEnumerable<string> GetAllRoles(this IPrincipal principal)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            var claimsPrinc = principal as ClaimsPrincipal;
            // A principal that is not a ClaimsPrincipal has no claims to read, so every string
            // overload returns an empty sequence for it.
            if (claimsPrinc == null)
            {
                return Enumerable.Empty<string>();
            }

            // Only this overload lowercases the values; the local and external string overloads
            // return them as they are.
            return claimsPrinc.FindAll(ClaimTypes.Role).Select(x => x.Value.ToLowerInvariant()).ToList();
        }

        [Obsolete("Use the overload that returns IRole objects")]
        public static IEnumerable<string> GetExternalRoles(this IPrincipal principal)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

			var claimsPrinc = principal as ClaimsPrincipal;
			if (claimsPrinc == null)
			{
				return Enumerable.Empty<string>();
			}

			// Any issuer other than the default local issuer counts as external.
			return claimsPrinc.FindAll(ClaimTypes.Role).Where(x => x.Issuer != ClaimsIdentity.DefaultIssuer).Select(x => x.Value).ToList();
        }

        [Obsolete("Use the overload that returns IRole objects")]
        public static IEnumerable<string> GetLocalRoles(this IPrincipal principal)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

			var claimsPrinc = principal as ClaimsPrincipal;
			if (claimsPrinc == null)
			{
				return Enumerable.Empty<string>();
			}

			return claimsPrinc.FindAll(ClaimTypes.Role).Where(x => x.Issuer == ClaimsIdentity.DefaultIssuer).Select(x => x.Value).ToList();
        }

        public static IEnumerable<TRole> GetAllRoles<TRole>(this IPrincipal principal, DataRepository repo)
            where TRole : class, IRole
        {
            // The predicate accepts every role claim, so local and external roles are both
            // included.
            return principal.GetRoles<TRole>(repo, c => true);
        }

        public static IEnumerable<TRole> GetExternalRoles<TRole>(this IPrincipal principal, DataRepository repo)
            where TRole : class, IRole
        {
            return principal.GetRoles<TRole>(repo, c => c.Issuer != ClaimsIdentity.DefaultIssuer);
        }

        public static IEnumerable<TRole> GetLocalRoles<TRole>(this IPrincipal principal, DataRepository repo)
            where TRole : class, IRole
        {
            return principal.GetRoles<TRole>(repo, c => c.Issuer == ClaimsIdentity.DefaultIssuer);
        }

        private static IEnumerable<TRole> GetRoles<TRole>(this IPrincipal principal, DataRepository repo, Func<Claim, bool> predicate)
            where TRole : class, IRole
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            if (repo == null)
            {
                throw new ArgumentNullException("repo");
            }

            // Claim values that are not Guids are parsed to Guid.Empty and then dropped. For
            // example, the values "Admins" and a Guid give only that Guid, so role names stored as
            // text are ignored here.
            var roleIds = principal.FindAllClaims(c => c.Type == ClaimTypes.Role && predicate(c)).Select(c =>
            {
                Guid id;
                Guid.TryParse(c.Value, out id);
                return id;
            }).Where(id => id != Guid.Empty).ToList();

            // When no ids remain, the method returns without querying the repository.
            if (!roleIds.Any())
            {
                return Enumerable.Empty<TRole>();
            }

            // Each role row matched by an id is returned once, even if several claims carry that
            // id.
            return repo.Linq<TRole>().Where(r => roleIds.Contains(r.Id)).ToList();
        }

        [Obsolete("Use the overload that accepts an IRole instance")]
        public static bool HasRole(this IPrincipal principal, string roleIdentifier, bool includeLocal = true, bool includeExternal = true)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            // At least one source must be included, otherwise the check could never succeed.
            if (!includeLocal && !includeExternal)
            {
                throw new ArgumentOutOfRangeException("includeLocal", BeltaTor_Resources.IncludeLocalOrExternalMustBeTrue);
            }

            IEnumerable<string> roles = Enumerable.Empty<string>();

            if (includeLocal)
            {
                roles = roles.Concat(principal.GetLocalRoles());
            }

            if (includeExternal)
            {
                roles = roles.Concat(principal.GetExternalRoles());
            }

            // The comparison ignores case, so "admins" matches a claim "Admins" from either
            // included source.
            return roles.Any(x => string.Equals(x, roleIdentifier, StringComparison.InvariantCultureIgnoreCase));
        }

        public static bool HasRole(this IPrincipal principal, IRole role, bool includeLocal = true, bool includeExternal = true)
        {
            if (principal == null)
            {
                throw new ArgumentNullException("principal");
            }

            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            if (!includeLocal && !includeExternal)
            {
                throw new ArgumentOutOfRangeException("includeLocal", BeltaTor_Resources.IncludeLocalOrExternalMustBeTrue);
            }

            // Local claims are checked first, and external claims only when no local claim
            // matched.
            bool hasRole = false;
            if (includeLocal)
            {
                // Guid.ToString() gives the lowercase hyphenated form, and the equality check is
                // exact, so a claim holding the same Guid in upper case or in braces does not
                // match.
                hasRole = principal.HasClaim(c => c.Type == ClaimTypes.Role && c.Issuer == ClaimsIdentity.DefaultIssuer && c.Value == role.Id.ToString());
            }
            if (!hasRole)
            {
                if (includeExternal)
                {
                    hasRole = principal.HasClaim(c => c.Type == ClaimTypes.Role && c.Issuer != ClaimsIdentity.DefaultIssuer && c.Value == role.Id.ToString());
                }
            }

            return hasRole;
        }
    }
}
