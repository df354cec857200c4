/*
 * Form model for the appearance settings page. One constructor copies four values out of a
 * UserSettings object, and UpdateSettings writes the same four back. The icon and logo flags are
 * not touched by either, so the caller must set them.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using Localization = BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMAppearanceSettings
	{
		/// <summary>
		/// Neither the UserSettings constructor nor UpdateSettings reads or sets this flag or the
		/// two below it.
		/// </summary>
		public bool HasCredentialIcon { get; set; }
		public bool HasGroupIcon { get; set; }
		public bool HasLogo { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "SettingsBackgroundColor")]
		public string BackgroundColour { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowNewsFeedOnLoginPage")]
		public bool EnableLoginNewsFeed { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowNewsFeedOnLicensePage")]
		public bool EnableLicenseNewsFeed { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowVersionInformationInFooterAndOnLoginPage")]
		public bool EnableVersioningInfo { get; set; }

		/// <summary>
		/// Leaves every property at its default value.
		/// </summary>
		public VMAppearanceSettings()
		{
		}

		public VMAppearanceSettings(UserSettings blObj)
		{
			BackgroundColour = blObj.WebInterfaceBackgroundColor;
			EnableLoginNewsFeed = blObj.EnableLoginNewsFeed;
			EnableLicenseNewsFeed = blObj.EnableLicenseNewsFeed;
			EnableVersioningInfo = blObj.EnableVersioningInfo;
		}

		/// <summary>
		/// Writes the same four fields the constructor reads, so a load and save round trip changes
		/// only those four. It only changes the object passed in.
		/// </summary>
		public void UpdateSettings(UserSettings settings)
		{
			settings.WebInterfaceBackgroundColor = BackgroundColour;
			settings.EnableLoginNewsFeed = EnableLoginNewsFeed;
			settings.EnableLicenseNewsFeed = EnableLicenseNewsFeed;
			settings.EnableVersioningInfo = EnableVersioningInfo;
		}

		public enum IconType
		{
			Credential,
			Group,
		}
	}
}
