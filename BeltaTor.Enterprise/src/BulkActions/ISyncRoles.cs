namespace BeltaTor.Enterprise.BulkActions
{
	using Model;

	/// <summary>
	/// Syncs roles with their directory; takes no options.
	/// </summary>
	public interface ISyncRoles : IBulkAction<object, BulkRolePreviewSync>
	{
	}
}
