namespace BeltaTor.Enterprise.BulkActions
{
	using Model;

	/// <summary>
	/// Enables or disables users and sets or clears their password change flag.
	/// </summary>
	public interface IModifyUsers : IBulkAction<ModifyUserOptions, BulkUserPreviewModify>
	{
	}
}
