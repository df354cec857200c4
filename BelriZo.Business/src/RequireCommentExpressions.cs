using System;
using System.Linq;
using MelveTec;
using BeltaTor.Model;
using BelriZo.Business.Data;
using System.Linq.Expressions;
using LinqKit;

namespace BelriZo.Business
{
    /// <summary>
    /// Expressions that decide whether a require-comment rule applies to a given user.
    /// </summary>
    public static class RequireCommentExpressions
    {
        /// <summary>
        /// An object on which, or on a folder above it from which settings are inherited, a comment requirement
        /// applies to the user (directly or through a role) for a comment trigger that passes the test.
        /// </summary>
        public static Expression<Func<T, bool>> RequiresComment<T>(Data.IUser user, Expression<Func<ICredObjAction, bool>> triggerExpr) where T : ICredentialObject
        {
            var refersToUser = RequireCommentRefersToUser(user);
            return c => c.VisibleAncestors.Any(a => a.RequireComments.Any(rc => refersToUser.Invoke(rc) && triggerExpr.Invoke(rc.CommentTrigger)));
        }

        /// <summary>
        /// Applies when the user is named directly or holds any triggering role. The effective
        /// roles are loaded once, up front, and the lambda captures that result.
        /// </summary>
        public static Expression<Func<IRequireComment, bool>> RequireCommentRefersToUser(Data.IUser user)
        {
            var currentUserRoles = user.GetEffectiveRoles<Data.IRole>();
            return reqCom => reqCom.TriggeringUsers.Contains(user)
                            || reqCom.TriggeringRoles.Any(tr => currentUserRoles.Contains(tr));
        }
    }
}
