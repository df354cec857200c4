namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Removes users (by id) from roles.
	/// </summary>
	public interface IRemoveUsersFromRoles : IBulkAction<IEnumerable<Guid>, BulkRolePreviewUsers>
	{
	}
}
