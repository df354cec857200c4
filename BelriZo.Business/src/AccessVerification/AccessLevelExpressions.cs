using System;
using System.Linq;
using System.Linq.Expressions;
using BelriZo.Business.Data;
using NHibernate.Hql.Ast;
using BeltaTor.Model;
using LinqKit;

namespace BelriZo.Business.AccessVerification
{
    public static class AccessLevelExpressions
    {
        /// <summary>
        /// An object on which the user, or one of its roles (direct or inherited), holds an access row that has
        /// not expired and whose permission set passes the test, on the object itself or on a folder above it
        /// from which access is inherited (its visible ancestors, itself first, up to a folder that blocks
        /// inheritance).
        /// </summary>
        public static Expression<Func<T, bool>> HasAccessLevel<T>(Data.IUser user, Expression<Func<IPermissionSet, bool>> permissionExpr) where T : ICredentialObject
        {
            var rowExpr = GrantingRowExpression(user, permissionExpr, false);
            return c => c.VisibleAncestors.Any(a => a.AccessRows.Any(r => rowExpr.Invoke(r)));
        }

        /// <summary>
        /// As HasAccessLevel, counting only the access rows set on the object itself.
        /// </summary>
        public static Expression<Func<T, bool>> HasAccessLevelSpecificallyOnObject<T>(Data.IUser user, Expression<Func<IPermissionSet, bool>> permissionExpr) where T : ICredentialObject
        {
            var rowExpr = GrantingRowExpression(user, permissionExpr, false);
            return c => c.AccessRows.Any(r => rowExpr.Invoke(r));
        }

        /// <summary>
        /// As HasAccessLevel, counting only access rows without an expiry (access that lasts, as offline use needs).
        /// </summary>
        public static Expression<Func<T, bool>> HasAccessLevelWithNoExpiry<T>(Data.IUser user, Expression<Func<IPermissionSet, bool>> permissionExpr) where T : ICredentialObject
        {
            var rowExpr = GrantingRowExpression(user, permissionExpr, true);
            return c => c.VisibleAncestors.Any(a => a.AccessRows.Any(r => rowExpr.Invoke(r)));
        }

        internal static Expression<Func<IAccessRow, bool>> GrantingRowExpression(Data.IUser user, Expression<Func<IPermissionSet, bool>> permissionExpr, bool noExpiry)
        {
            var inRoles = InRolesExpression(user);
            var now = DateTimeOffset.Now;
            if (noExpiry)
            {
                return r => inRoles.Invoke(r) && r.AccessExpiry == null && permissionExpr.Invoke(r.PermissionSet);
            }
            return r => inRoles.Invoke(r) && (r.AccessExpiry == null || r.AccessExpiry > now) && permissionExpr.Invoke(r.PermissionSet);
        }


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
