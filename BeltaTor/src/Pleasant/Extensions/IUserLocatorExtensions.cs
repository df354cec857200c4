/*
 * Resolves the user behind a principal by reading its user id and, when one is present, asking the
 * locator to load that user from the repository, optionally locking it.
 */
using System;
using System.Security.Principal;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;

namespace Pleasant.Extensions
{
    public static class IUserLocatorExtensions
    {
        public static TUser GetUser<TUser>(this IUserLocator<TUser> userLocator, DataRepository repo, IPrincipal principal, bool lockUser = false) where TUser : class,IUser
        {
            if (userLocator == null)
                throw new ArgumentNullException("userLocator");
            if (repo == null)
                throw new ArgumentNullException("repo");
            if (principal == null)
                throw new ArgumentNullException("principal");

            var id = principal.GetUserId();
            // A principal without a user id returns null instead of calling the locator.
            return !id.HasValue
                       ? null
                       : userLocator.GetUser(repo, id.Value, lockUser);
        }
    }
}
