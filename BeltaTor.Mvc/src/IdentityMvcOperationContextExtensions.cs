using System.Linq;
using System.Security.Principal;

using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Context helpers for deciding when the default administrator warning is shown.
    /// </summary>
    public static class IdentityMvcOperationContextExtensions
    {
        /// <summary>
        /// Determines whether [needs warning of default expired admin password] [the specified context].
        /// </summary>
        /// <param name="context">The user context.</param>
        /// <returns><c>true</c> if [needs warning of default expired admin password] [the specified context];
        /// otherwise, <c>false</c>.
        /// </returns>
        public static bool AdminWarningNeeded(this IIdentityMvcOperationContext context)
        {
            // Fails fast on a null context before configuration is read.
            context.ThrowIfNull();
            if (!context.MvcConfig.FillAndWarnAdmin)
            {
                return false;
            }

            // Only anonymous visitors or the local "admin" account get the check; other signed-in
            // users never trigger the database lookup.
            if (!context.ActingUser.Identity.IsAuthenticated ||
                context.ActingUser.GetUserName() == "admin")
            {
                using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
                {
                    // Only the local account (Directory null) counts; a directory user named
                    // "admin" is ignored. SingleOrDefault throws if more than one local "admin"
                    // exists.
                    var admin = scope.Repository.Linq<IUser>()
                        .SingleOrDefault(
                            u => u.UserName == "admin" && u.Directory == null);
                    if (admin != null)
                    {
                        // True means the local admin still accepts the default password, which is
                        // what the warning is about.
                        return admin.VerifyLocalPassword("admin");
                    }
                }
            }

            return false;
        }
    }
}
