/*
 * Helpers that turn an operation context into the acting user's record or into the data context
 * the business layer takes.
 */
using System;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Business
{
    public static class BelriZoOperationContextExtensions
    {
        /// <summary>
        /// Resolves the acting user from the principal's user id and returns null when the id is
        /// missing or empty. The lookup goes through the repository cache under a key built from
        /// the id, so repeated calls with one id can reuse the loaded entity.
        /// </summary>
        public static IUser LoadActingUser(this IBelriZoOperationContext context, DataRepository repo)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (repo == null) throw new ArgumentNullException(nameof(repo));
            var id = context.ActingUser.GetUserId();
            if (id == null || id == Guid.Empty) return null;

            return repo.Cache.Get("CachedActingUser_" + id,
                r =>
                {
                    // A regular user takes precedence; otherwise a reset user with the same id is
                    // converted with CopyToUser, and the result is null when neither exists.
                    var user = r.SingleOrDefault<IUser>(id);
                    if (user != null) return user;

                    var resetUser = r.SingleOrDefault<IResetUser>(id);
                    if (resetUser != null)
                    {
                        user = resetUser.CopyToUser();
                    }

                    return user;
                });
        }

        /// <summary>
        /// The data context the business layer's methods take for this operation: the acting user's id
        /// (empty without one), the session's user name, address, id and type.
        /// </summary>
        public static BelriZoDataContext ToDataContext(this IBelriZoOperationContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            var id = context.ActingUser == null ? null : context.ActingUser.GetUserId();
            return new BelriZoDataContext(id ?? Guid.Empty, context.SessionUserName, context.IpAddress, context.SessionId, context.SessionType);
        }
    }
}
