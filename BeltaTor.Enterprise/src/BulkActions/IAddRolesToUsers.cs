namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using System.Collections.Generic;
	using Model;

	/// <summary>
	/// Adds roles (by id) to users.
	/// </summary>
	public interface IAddRolesToUsers : IBulkAction<IEnumerable<Guid>, BulkUserPreviewRoles>
	{
	}
}
