namespace BelriZo.Business
{
	/// <summary>
	/// The values are explicit, so they stay fixed even if members are added or reordered.
	/// </summary>
	public enum CustomFieldType
	{
		/// <summary>
		/// Custom Application Field
		/// </summary>
		CustomApplicationField = 0,

		/// <summary>
		/// Custom User Field
		/// </summary>
		CustomUserField = 1
	}
}
