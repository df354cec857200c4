using System;
using System.Linq;
using MelveTec;
using BeltaTor.Model;
using BelriZo.Business.Data;
using System.Linq.Expressions;

namespace BelriZo.Business
{
    /// <summary>
    /// Expressions that decide whether a require-comment rule applies to a given user.
    /// </summary>
    public static class RequireCommentExpressions
    {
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
