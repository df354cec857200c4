/*
 * Carries the twenty global settings as plain settable properties, all filled and read by
 * SettingsBusinessLayer. Some names differ from their IGlobalSettings counterparts, such as
 * SshServerKey for SshProxyServerKey.
 */
using System;
using System.Linq.Expressions;
using MelveTec;
using Pleasant.Security;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
   public class UserSettings
   {
		public bool CreatePrivateFoldersForImports { get; set; }
		/// <summary>
		/// Filled from DefaultPrivateFolderPermission and held as a Guid.
		/// </summary>
		public Guid DefaultPermissionForPrivateFolders { get; set; }
		public bool Suggest { get; set; }
		public bool ClickableLinks { get; set; }
		public bool WarnLinks { get; set; }
		public bool NoClientTab { get; set; }
		public bool NoProxyTab { get; set; }
		public string ProxyDomain { get; set; }
		public int SshProxyPort { get; set; }
		public string SshServerKey { get; set; }
		public string RdpProxyAddress { get; set; }
		public bool AckOfflineAccess { get; set; }
		public string LockLanguage { get; set; }
		public bool EnableSshRecording { get; set; }
		public bool EnableLoginNewsFeed { get; set; }
		public bool EnableLicenseNewsFeed { get; set; }
		public bool EnableVersioningInfo { get; set; }
		/// <summary>
		/// Both alert thresholds are plain ints, with no range check in this class.
		/// </summary>
		public int UserAlertThreshold { get; set; }
		public int ResetUserAlertThreshold { get; set; }
		public string WebInterfaceBackgroundColor { get; set; }
   }
}
