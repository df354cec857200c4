namespace BeltaTor.Enterprise.Model
{
	#region

	using Localization;
	using Pleasant.Authorization;

	#endregion

	/// <summary>
	/// Per-permission outcome within a role preview.
	/// </summary>
	public enum PreviewChangeType
	{
		NoChange,
		Added,
		Removed,
		CannotAdd,
		CannotRemove
	}

	/// <summary>
	/// Overall outcome for one role.
	/// </summary>
	public enum BulkPropertyEnum
	{
		DoesChange,
		NoChange,
		CannotChange
	}
}
