namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Adds child roles (by id) to roles.
	/// </summary>
	public interface IAddSubRolesToRoles : IBulkAction<IEnumerable<Guid>, BulkRolePreviewSubRoles>
	{
	}
}
