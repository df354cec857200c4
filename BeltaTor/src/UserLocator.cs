/*
 * Finds users in a data repository by id, by the signed-in principal, by user name, by email or by
 * external login, and can take a database row lock on the result. Each public method checks its
 * arguments and passes the search to a protected virtual step that a subclass can override. When a
 * lock is requested, the name, email and login lookups first find the user without a lock and then
 * read it again by id through the locking query, so the instance returned comes from that second
 * read.
 */
using LinqKit;
using MelveTec;
using Pleasant.Extensions;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace BeltaTor
{
    public partial class UserLocator<TUser> : IUserLocator<TUser>
        where TUser : class, Model.IUser
    {
        /// <summary>
        /// LinqKit's Invoke lets this run inside a repository query. It only checks that the
        /// serialized login text contains both the provider string and the key string.
        /// </summary>
        protected static readonly Expression<Func<Model.IUser, ExternalLoginInfo, bool>> HasLoginExpr =
            (user, login) =>
                user.Info.ExternalLoginData != null &&
                user.Info.ExternalLoginData.Contains(login.Provider) &&
                user.Info.ExternalLoginData.Contains(login.Key);

        #region IUserLocator<TUser> Members
        public TUser GetUser(DataRepository repo, Guid id, bool lockUser = false)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            // Guid.Empty is rejected outright rather than looked up.
            if (id == Guid.Empty) throw new ArgumentOutOfRangeException("id");
            
            return ExecuteGetUser(repo, id, lockUser);
        }
        protected virtual TUser ExecuteGetUser(DataRepository repo, Guid id, bool lockUser)
        {
            if (!lockUser) return GetUnlockedUser(repo, id);
            return GetLockedUser(repo, id);
        }
        protected virtual TUser GetLockedUser(DataRepository repo, Guid id)
        {
            // NHibernate's Upgrade lock requests a pessimistic row lock that is held until the
            // surrounding transaction ends, so other callers that lock the same row wait.
            var query = repo.Hql(HqlMode.Set, "from User u where u.Id = ?", id);
            query.SetLockMode("u", NHibernate.LockMode.Upgrade);
            return query.UniqueResult<TUser>();
        }
        protected virtual TUser GetUnlockedUser(DataRepository repo, Guid id)
        {
            return repo.Single<TUser>(id);
        }

        public TUser GetActiveUser(DataRepository repo, bool lockUser = false)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            var id = System.Security.Claims.ClaimsPrincipal.Current.GetUserId();
            // No id claim, or an empty one, means no one is signed in, so null is returned instead
            // of throwing.
            if (!id.HasValue || id.Value == Guid.Empty) return default(TUser);
            
            return ExecuteGetUser(repo, id.Value, lockUser);
        }

        public TUser FindByName(DataRepository repo, string userName, bool lockUser = false)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            if (string.IsNullOrEmpty(userName)) throw new ArgumentNullException("userName");
            var user = ExecuteFindByName(repo, userName);
            if (user == null) return default(TUser);
            if (!lockUser) return user;
            return GetLockedUser(repo, user.Id);
        }
        protected virtual TUser ExecuteFindByName(DataRepository repo, string userName)
        {
            // Both the input and the stored names are lower-cased, so the match ignores case; the
            // input is also trimmed.
            userName = userName.Trim().ToLowerInvariant();
            var userQuery = repo.Linq<TUser>()
                .Where(x => x.UserName.ToLowerInvariant() == userName);

            // Simple case: we could snag it
            if (userQuery.Count() == 1) return userQuery.Single();

            // This is reached when zero or several users share the name. The text is read as
            // name@alias: "jdoe@corp" looks for user name "jdoe" in a directory whose alias is
            // "corp". Later at-signs stay in the alias, so "a@b@c" gives alias "b@c".
            var userNameParts = userName.Split('@');
            // With no at-sign, same-named users are narrowed to the one without a directory;
            // SingleOrDefault throws if more than one remains.
            if (userNameParts.Length <= 1)
            {
                // No at-sign, so there's no hope of there being a directory user
                return userQuery
                    .Where(x => x.Directory == null)
                    .SingleOrDefault();
            }

            return repo.Linq<TUser>()
                .SingleOrDefault(u =>
                    u.UserName.ToLowerInvariant() == userNameParts[0] &&
                    u.Directory.Alias.ToLowerInvariant() == string.Join("@", userNameParts.Skip(1)));
        }
        public TUser FindByEmail(DataRepository repo, string emailAddress, bool lockUser = false)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            // Unlike the other lookups, a blank email returns null instead of throwing.
            if (string.IsNullOrWhiteSpace(emailAddress)) return default(TUser);

            var user = ExecuteFindByEmail(repo, emailAddress);
            if (user == null) return default(TUser);
            if (!lockUser) return user;
            return GetLockedUser(repo, user.Id);
        }
        protected virtual TUser ExecuteFindByEmail(DataRepository repo, string emailAddress)
        {
            emailAddress = emailAddress.Trim().ToLowerInvariant();
            // Matching ignores case, and SingleOrDefault throws if two users share the address.
            return repo.Linq<TUser>()
                .SingleOrDefault(x => x.Email.ToLowerInvariant() == emailAddress);
        }

        public TUser FindByExternalLogin(DataRepository repo, ExternalLoginInfo loginInfo, bool lockUser = false)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            if (loginInfo == null) throw new ArgumentNullException("loginInfo");
            var user = ExecuteFindByExternalLogin(repo, loginInfo);
            if (user == null) return default(TUser);
            if (!lockUser) return user;
            return GetLockedUser(repo, user.Id);
        }
        /// <summary>
        /// ToList loads the rows that passed the text filter into memory; the exact provider and
        /// key comparison on the parsed logins then runs outside the query.
        /// </summary>
        protected virtual TUser ExecuteFindByExternalLogin(DataRepository repo, ExternalLoginInfo loginInfo)
        {
            // The query narrows by the serialized text; the login itself is then matched exactly.
            return repo.Linq<TUser>()
                .Where(u => HasLoginExpr.Invoke(u, loginInfo))
                .ToList()
                .SingleOrDefault(u => u.GetExternalLogins().Any(x => x.Provider == loginInfo.Provider && x.Key == loginInfo.Key));
        }
        #endregion
    }
}
