namespace BeltaTor.Enterprise.BulkActions
{
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Removes permissions (by identifier) from roles.
	/// </summary>
	public interface IRemovePermissions : IBulkAction<IEnumerable<string>, BulkRolePreviewPermissions>
	{
	}
}
