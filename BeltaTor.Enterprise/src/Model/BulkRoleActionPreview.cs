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
		CannotRemove,
		Inherited,
		HighPermission,
		// Names the MVC previews read.
		Add = Added,
		Remove = Removed,
		InheritedNoChange = Inherited
	}

	/// <summary>
	/// Overall outcome for one role.
	/// </summary>
	public enum BulkPropertyEnum
	{
		DoesChange,
		NoChange,
		CannotChange,
		// Names the actions and the MVC previews read.
		Change = DoesChange,
		Ok = DoesChange,
		Execute = DoesChange,
		Warning = CannotChange
	}
}
