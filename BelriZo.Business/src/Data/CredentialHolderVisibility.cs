using System;
using System.Linq;
using System.Linq.Expressions;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// The counts of entries and folders a role can see: those with an access row of the role.
	/// </summary>
	public abstract partial class RoleBase
	{
		protected static Expression<Func<IQueryable<ICredential>, int>> VisibleCredentialsCountExpr(IRole role)
		{
			return credentials => credentials.Count(c => c.AccessRows.Any(r => r.Role.Id == role.Id));
		}

		protected static Expression<Func<IQueryable<ICredentialGroup>, int>> VisibleCredentialGroupsCountExpr(IRole role)
		{
			return groups => groups.Count(c => c.AccessRows.Any(r => r.Role.Id == role.Id));
		}
	}

	/// <summary>
	/// The counts of entries and folders a user can see: those with an access row of the user or of one of its
	/// direct roles.
	/// </summary>
	public abstract partial class UserBase
	{
		protected static Expression<Func<IQueryable<ICredential>, int>> VisibleCredentialsCountExpr(IUser user)
		{
			var roles = user.DirectRoles.Select(x => x.Id).ToList();
			return credentials => credentials.Count(c => c.AccessRows.Any(r => r.User.Id == user.Id || roles.Contains(r.Role.Id)));
		}

		protected static Expression<Func<IQueryable<ICredentialGroup>, int>> VisibleCredentialGroupsCountExpr(IUser user)
		{
			var roles = user.DirectRoles.Select(x => x.Id).ToList();
			return groups => groups.Count(c => c.AccessRows.Any(r => r.User.Id == user.Id || roles.Contains(r.Role.Id)));
		}
	}
}
