namespace Pleasant.Web.Mvc.ControllerBases
{
	/// <summary>
	/// Identifies the direction of the Drop
	/// </summary>
	public enum DropPositionType
	{
		/// <summary>
		/// Drop Before
		/// </summary>
		Before, 

		/// <summary>
		/// Drop Over
		/// </summary>
		Over, 

		/// <summary>
		/// Drop After
		/// </summary>
		After
	}
}
