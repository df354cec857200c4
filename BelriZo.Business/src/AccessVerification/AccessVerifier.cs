/*
 * Answers whether a user holds a permission. Two methods query the database inside a DataScope
 * with AccessLevelExpressions.HasAccessLevel, so access may come from the object's visible
 * ancestors through unexpired rows of the user or its roles. The third checks in memory whether
 * any access row of the user or its effective roles has a matching permission set at all, whatever
 * the object or expiry.
 */
using System;
using System.Linq;
using BeltaTor.Model;
using BelriZo.Business.Data;
using System.Linq.Expressions;
using MelveTec;

namespace BelriZo.Business.AccessVerification
{
    public class AccessVerifier
    {
        //The purpose of this class is to determine if a user has a specific access level for a credential object

        public bool UserHasPermissionOnObject(Data.IUser user,
                                Guid credentialObjectId,
                                Expression<Func<IPermissionSet, bool>> permissionExpr)
        {
            // The scope is disposed when the method returns, so the query must finish inside it,
            // which Any does.
            using (var dataScope = new DataScope())
            {
                // Filtering by id and then applying Any with the access expression gives false
                // both when no object has this id and when the user lacks the permission.
                bool result = dataScope.Repository.Linq<ICredentialObject>()
                    .Where((c => c.Id == credentialObjectId))
                    .Any(AccessLevelExpressions.HasAccessLevel<ICredentialObject>( user, permissionExpr));
                return result;
            }
        }

        public bool UserHasPermissionOnParent(Data.IUser user,
                                    Guid credentialObjectId,
                                    Expression<Func<IPermissionSet, bool>> permissionExpr)
        {
            using (var dataScope = new DataScope())
            {
                var credentialObject = dataScope.Repository.Single<ICredentialObject>(credentialObjectId);
                // A check on the parent lets a caller ask about the folder that holds the object
                // rather than about the object itself.
                var parent = credentialObject.GetParent();
                // An object with no parent yields false without running the access query.
                if (parent == null) return false;
                var result = dataScope.Repository.Linq<ICredentialObject>()
                   .Where((c => c.Id == parent.Id))
                   .Any(AccessLevelExpressions.HasAccessLevel<ICredentialObject>(user, permissionExpr));
                return result;
            }
        }

        public bool HasAccessLevelWithPermission(Data.IUser user,
                                Expression<Func<IPermissionSet, bool>> permissionExpr)
        {
            // Direct rows of the user are checked first; the role rows below are evaluated only
            // when none of these matches, because || short-circuits.
            bool result = user.AccessRows.Select(x => x.PermissionSet).Any(permissionExpr.Compile());
            result = result || user.GetEffectiveRoles<Data.IRole>()
                .Any(x => x.AccessRows.Select(y => y.PermissionSet).Any(permissionExpr.Compile()));
            return result;
        }
    }
}
