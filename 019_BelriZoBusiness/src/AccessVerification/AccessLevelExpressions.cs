using System;
using System.Linq;
using System.Linq.Expressions;
using BelriZo.Business.Data;
using NHibernate.Hql.Ast;
using BeltaTor.Model;

namespace BelriZo.Business.AccessVerification
{
    public static class AccessLevelExpressions
    {
 
        /// <summary>
        /// Matches access rows granted to the user directly or to any of the user's effective
        /// roles. Both null checks stay inside the lambda, so a row with no user and no role never
        /// matches.
        /// </summary>
        private static Expression<Func<IAccessRow, bool>> InRolesExpression(Data.IUser user)
        {
            var userRoleIds = user.GetEffectiveRoles<Data.IRole>().Select(r => r.Id);
            return a => ((a.User != null && (a.User.Id == user.Id)) || ((a.Role != null) && userRoleIds.Contains(a.Role.Id)));
        }
    }
}
