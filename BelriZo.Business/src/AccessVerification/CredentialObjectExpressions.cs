using System;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using BelriZo.Business.Data;

namespace BelriZo.Business.AccessVerification
{
	/// <summary>
	/// What a user may see of folders and entries, as query expressions.
	/// </summary>
	public static class CredentialObjectExpressions
	{
		/// <summary>
		/// A folder the user may see: it may view folders there.
		/// </summary>
		public static Expression<Func<ICredentialGroup, bool>> IsFolderVisible(IUser user)
		{
			return AccessLevelExpressions.HasAccessLevel<ICredentialGroup>(user, p => p.ViewFolders);
		}

		/// <summary>
		/// An entry the user may see: it may view entry names there.
		/// </summary>
		public static Expression<Func<ICredential, bool>> IsCredentialVisible(IUser user)
		{
			return AccessLevelExpressions.HasAccessLevel<ICredential>(user, p => p.ViewEntryNames);
		}

		/// <summary>
		/// A folder or entry on which the user, or one of its roles, holds an unexpired access row among the given
		/// ones, itself or through a folder above it from which access is inherited.
		/// </summary>
		public static Expression<Func<ICredentialObject, bool>> IsCredentialObjectAccessibleByUser(IUser user, IQueryable<IAccessRow> accessRows)
		{
			var rowExpr = AccessLevelExpressions.GrantingRowExpression(user, p => true, false);
			return c => accessRows.Any(r => c.VisibleAncestors.Contains(r.CredentialObject) && rowExpr.Invoke(r));
		}

		/// <summary>
		/// An entry whose password the user may see.
		/// </summary>
		public static Expression<Func<ICredential, bool>> IsCredentialPasswordVisible(IUser user)
		{
			return AccessLevelExpressions.HasAccessLevel<ICredential>(user, p => p.ViewEntryPassword);
		}
	}
}
