/*
 * Backs the admin form for advanced folder settings. The full constructor copies three stored
 * values from UserSettings, reading them as off or as no starting folder when hasFeature is false.
 * It also takes in the choice lists and two caller-supplied flags. UpdateSettings does the
 * reverse, writing the same three values back, but only when the feature is available. ChosenUser,
 * ChosenRole and ChosenPermission are not set by either constructor and are not written by
 * UpdateSettings; they are filled only by whoever sets the properties, such as model binding.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMAdvancedFoldersSettings
	{
		[Display(ResourceType=typeof(BelriZo.Localization.BelriZo_Website_Resources), Name="SettingsEnableUserFavourites")]
		public bool EnableUserFavourites { get; set; }

		/// <summary>
		/// Starting folder settings
		/// </summary>
		[Display(ResourceType=typeof(BelriZo.Localization.BelriZo_Website_Resources), Name="SettingsStartingFolderLock")]
		public StartingFolderOptions SystemStartingFolder { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Settings_EnableArchive")]
		public bool EnableArchive { get; set; }

		#region Folder Security

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
		public Guid ChosenUser { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Role")]
		public Guid ChosenRole { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessLevel")]
		public Guid ChosenPermission { get; set; }

		public IEnumerable<SelectListItem> RoleChoices { get; set; }

		public IEnumerable<SelectListItem> UserChoices { get; set; }

		public IEnumerable<SelectListItem> PermissionChoices { get; set; }

		public bool ArchiveEnabled { get; set; }

		public bool BlockInheritanceEnabled { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless Constructor
		/// </summary>
		public VMAdvancedFoldersSettings()
		{
		}

		/// <summary>
		/// Constructor with UserSettings
		/// </summary>
		/// <param name="settings">user settings</param>
		/// <param name="hasFeature">has feature for specified setting values</param>
		/// <param name="isEnabled">archive is enabled</param>
		/// <param name="isBlocked">block inheritance is enabled</param>
		/// <param name="roles">Role selection list</param>
		/// <param name="users">Users selection list</param>
		/// <param name="permissions">Permissions selection list</param>
		public VMAdvancedFoldersSettings(UserSettings settings, bool hasFeature, bool isEnabled, bool isBlocked, IEnumerable<SelectListItem> roles, IEnumerable<SelectListItem> users, IEnumerable<SelectListItem> permissions)
		{
			// Stored flags are AND-ed with hasFeature, so without the feature the form shows them
			// as off whatever is saved; for example, saved true with hasFeature false gives false.
			EnableUserFavourites = settings.EnableUserFavourites && hasFeature;
			// special cases
			SystemStartingFolder = hasFeature ? settings.SystemStartingFolder : StartingFolderOptions.NoStartingFolder;
			EnableArchive = settings.EnableArchive && hasFeature;
			RoleChoices = roles;
			UserChoices = users;
			PermissionChoices = permissions;
			// These two flags come from the caller's arguments rather than from settings, so
			// ArchiveEnabled can differ from EnableArchive.
			ArchiveEnabled = isEnabled;
			BlockInheritanceEnabled = isBlocked;
		}

		#endregion

		/// <summary>
		/// Without the feature nothing is written, so the saved values survive even though the form
		/// showed them as off or none.
		/// </summary>
		public void UpdateSettings(UserSettings settings, bool hasFeature)
		{
			if(hasFeature)
			{
				settings.EnableUserFavourites = EnableUserFavourites;
				settings.SystemStartingFolder = SystemStartingFolder;
				settings.EnableArchive = EnableArchive;
			}
		}
	}
}
