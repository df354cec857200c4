namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Removes roles (by id) from users.
	/// </summary>
	public interface IRemoveRolesFromUsers : IBulkAction<IEnumerable<Guid>, BulkUserPreviewRoles>
	{
	}
}
