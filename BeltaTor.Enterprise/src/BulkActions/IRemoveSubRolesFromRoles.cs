namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Removes child roles (by id) from roles.
	/// </summary>
	public interface IRemoveSubRolesFromRoles : IBulkAction<IEnumerable<Guid>, BulkRolePreviewSubRoles>
	{
	}
}
