/*
 * Decides whether a user must leave a comment before acting on a credential object, each method
 * opening its own DataScope for the call. IsCommentRequired checks one action predicate in the
 * repository and returns false when the RequireComments feature is not activated.
 * AllCommentRequirements merges every trigger that applies to the user into one combined action
 * set.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;
using SelviTia.Support.Wpf;
using LinqKit;
using IUser = BelriZo.Business.Data.IUser;
using IRole = BelriZo.Business.Data.IRole;

namespace BelriZo.Business
{
    class RequireCommentHelper
    {
        public static Boolean IsCommentRequired(IUser user, Guid credentialObjectId, Expression<Func<ICredObjAction, Boolean>> boolExpr)
        {
            using (var scope = new DataScope())
            {
                if (!PasswordServerActivation.HasFeature(PasswordServerActivation.RequireComments))
                {
                    return false;
                }

                // Where then Any(predicate) is true only when an object with this id exists and
                // the comment expression matches it, so an unknown id gives false.
                var b = scope.Repository.Linq<ICredentialObject>().Where(c => c.Id == credentialObjectId).Any(RequireCommentExpressions.RequiresComment<ICredentialObject>(user, boolExpr));
                return b;
            }
        }

        public static ICredObjAction AllCommentRequirements(IUser user, Guid credentialObjectId)
        {
            using (var scope = new DataScope())
            {
                var credentialObject = scope.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                // An unknown id, like finding no matching rule below, yields an empty
                // CommentTrigger rather than null.
                if (credentialObject == null) return new Data.CommentTrigger();
                var result = credentialObject
                    .VisibleAncestors.SelectMany(co => co.RequireComments)
                    .ToList()
                    .Where(r => RequireCommentExpressions.RequireCommentRefersToUser(user).Invoke(r))
                    .Select(rc => rc.CommentTrigger)
                    .ToList();

                if (!result.Any()) return new Data.CommentTrigger();

                // Triggers are folded pairwise with Or, so t1, t2, t3 give (t1 Or t2) Or t3;
                // Aggregate needs the non-empty check above.
                var allRequirements = result.Cast<ICredObjAction>().Aggregate((a, b) => a.Or(b));

                return allRequirements;
            }
        }

		private static bool IsCommentRequiredToViewOffline(IUser user, Guid credentialObjectId)
        {
			using (var scope = new DataScope()) {
				// Only the root group, the single group with no parent, can qualify; the answer is
				// true when any rule on a visible descendant for offline view or entry password
				// view names the user directly or one of the user's effective roles.
				var rootGroup = scope.Repository.Linq<ICredentialGroup>().Single(cg => cg.Parent == null);
				if (rootGroup.Id != credentialObjectId) {
					return false;
				}
				var currentUserRoles = user.GetEffectiveRoles<IRole>();
				var targetRoleList = rootGroup.VisibleDescendants.SelectMany(co => co.RequireComments).Where(rc => rc.CommentTrigger.ViewOffline || rc.CommentTrigger.ViewEntryPassword);
				var b = targetRoleList.Any(rc => rc.TriggeringUsers.Contains(user) || rc.TriggeringRoles.Any(tr => currentUserRoles.Contains(tr)));
				return b;
			}
        }
    }
}
