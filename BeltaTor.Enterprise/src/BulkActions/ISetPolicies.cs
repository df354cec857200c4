namespace BeltaTor.Enterprise.BulkActions
{
	using System;
	using Model;

	/// <summary>
	/// Sets the users' direct policy (null: inherited).
	/// </summary>
	public interface ISetPolicies : IBulkAction<Guid?, BulkUserPreviewPolicy>
	{
	}
}
