using System.ComponentModel.DataAnnotations;
using BeltaTor.Localization;

namespace BeltaTor
{
	/// <summary>
	/// Defines the possible settings regarding support for Active Directory
	/// </summary>
	public enum DirectorySupportStatus
	{
		/// <summary>
		/// The Display names are looked up in the resource class, so each Name needs a matching
		/// resource entry.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "Disabled")]
		Disabled,

		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "Enabled")]
		Enabled,

		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "Trial")]
		Trial
	}

	/// <summary>
	/// Defines the possible settings regarding support for email
	/// </summary>
	public enum EmailSupportStatus
	{
		/// <summary>
		/// Renaming a member or its Display name needs the resource key to change with it.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "NotRequired")]
		NotRequired,

		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "Required")]
		Required,

		[Display(ResourceType = typeof(BeltaTor_Resources), Name = "EmailIsUserName")]
		EmailIsUserName
	}
}
