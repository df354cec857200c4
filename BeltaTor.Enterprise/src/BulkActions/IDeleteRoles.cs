namespace BeltaTor.Enterprise.BulkActions
{
	using Model;

	/// <summary>
	/// Deletes roles; takes no options.
	/// </summary>
	public interface IDeleteRoles : IBulkAction<object, BulkRolePreviewDelete>
	{
	}
}
