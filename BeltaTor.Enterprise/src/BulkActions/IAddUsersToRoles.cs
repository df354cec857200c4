namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Adds users (by id) to roles.
	/// </summary>
	public interface IAddUsersToRoles : IBulkAction<IEnumerable<Guid>, BulkRolePreviewUsers>
	{
	}
}
