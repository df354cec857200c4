namespace BeltaTor.Enterprise.BulkActions
{
	using Model;

	/// <summary>
	/// Syncs users with their directory.
	/// </summary>
	public interface ISyncUsers : IBulkAction<SyncOptions, BulkUserPreviewSync>
	{
	}
}
