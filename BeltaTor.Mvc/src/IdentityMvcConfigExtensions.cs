/*
 * Decides whether to warn that a local account named admin still accepts the password admin. It
 * checks this only when FillAndWarnAdmin is on and the current principal is missing,
 * unauthenticated or is admin itself.
 */
using System.Linq;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BeltaTor.Mvc {
    public static class IdentityMvcConfigExtensions {
        public static bool AdminWarningNeeded(this IIdentityMvcConfiguration configuration) {
            if (!configuration.FillAndWarnAdmin) {
                return false;
            }
            var principal = System.Security.Claims.ClaimsPrincipal.Current;
            var checkAdmin = principal == null
                             || principal.Identity == null
                             || !principal.Identity.IsAuthenticated
                             || principal.GetUserName() == "admin";
            if (!checkAdmin) {
                return false;
            }
            using (var scope = new DataScope(RepoSource.Inherit<IUser>())) {
                // Directory == null restricts the lookup to accounts outside any directory;
                // SingleOrDefault throws if more than one such account matches.
                var admin = ((DataRepositoryBase)scope.Repository).Linq<IUser>()
                    .SingleOrDefault(u => u.UserName == "admin" && u.Directory == null);
                return admin != null && admin.VerifyLocalPassword("admin");
            }
        }
    }
}
