namespace BeltaTor.Enterprise.BulkActions
{
	using Model;

	/// <summary>
	/// Deletes users; takes no options.
	/// </summary>
	public interface IDeleteUsers : IBulkAction<object, BulkUserPreviewDelete>
	{
	}
}
