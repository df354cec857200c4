namespace Pleasant.Web.Mvc.ControllerBases
{
	/// <summary>
	/// Type of Edit's Action
	/// </summary>
	public enum EditActionType
	{
		/// <summary>
		/// Tells the controller to Create a new record
		/// </summary>
		Create,

		/// <summary>
		/// Tells the controller to Update or Edit an existing record
		/// </summary>
		Update,

		/// <summary>
		/// Tells the controller to Delete an existing record
		/// </summary>
		Delete
	}
}
