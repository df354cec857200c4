namespace BeltaTor.Enterprise.BulkActions
{
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Adds permissions (by identifier) to roles.
	/// </summary>
	public interface IAddPermissions : IBulkAction<IEnumerable<string>, BulkRolePreviewPermissions>
	{
	}
}
