using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Mvc
{
	/// <summary>
	/// Used to indicate action when mapping edit model to domain model.
	/// </summary>
	public enum ProcessingEditMode
	{
		/// <summary>
		/// The mode being edited is new
		/// </summary>
		[Display(Name = "New")]
		Create,

		/// <summary>
		/// The mode being edited is an existing entry
		/// </summary>
		[Display(Name = "Edit")]
		Edit,

		/// <summary>
		/// The mode being edited is an existing entry that is a child of another entry
		/// </summary>
		[Display(Name = "Edit")]
		Tail
	}
}
