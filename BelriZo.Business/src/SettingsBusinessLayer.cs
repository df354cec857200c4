/*
 * Reads and writes the global settings as one UserSettings object through an IGlobalSettings
 * instance that the class creates itself. ReadUserSettings and UpdateUserSettings first check,
 * inside a DataScope, that the current user holds GlobalSettingsPermission. They then hand over to
 * the NoUser methods, which do the work with no check of their own, so callers of those methods
 * must check permissions themselves. UpdateUserProxySettingsNoUser writes only the four proxy
 * settings.
 */
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
	public class SettingsBusinessLayer : ISettingsBusinessLayer
	{
		private IGlobalSettings _gs;
		public SettingsBusinessLayer()
		{
			// Created directly rather than resolved, so the IGlobalSettings mapping in
			// BusinessModule does not reach this class.
			_gs = new GlobalSettings();
		}

		public UserSettings ReadUserSettings(BelriZoDataContext dataContext)
		{
			using (new DataScope())
			{
				var user = dataContext.CurrentUser;
				// Without the permission, an access-denied fault naming the user is thrown and
				// nothing is read.
				if (!user.HasPermission(new GlobalSettingsPermission()))
				{
					throw new BLFaultExceptionAccessDenied(
					  "Access denied. \"" + user.UserName + "\" does not have permission to read global settings.");
				}
				return ReadUserSettingsNoUser(dataContext);
			}
		}

		public void UpdateUserSettings(BelriZoDataContext dataContext, UserSettings userSettings)
		{
			using (new DataScope())
			{
				var user = dataContext.CurrentUser;
				if (!user.HasPermission(new GlobalSettingsPermission()))
				{
					throw new BLFaultExceptionAccessDenied(
							"Access denied. \"" + user.UserName + "\" does not have permission to update global settings.");
				}
				UpdateUserSettingsNoUser(dataContext, userSettings);
			}
		}

		/// <summary>
		/// Copies all twenty UserSettings properties from the IGlobalSettings getters, several
		/// under other names, such as AutoCreatePrivateFolders into CreatePrivateFoldersForImports.
		/// </summary>
		public UserSettings ReadUserSettingsNoUser(BelriZoDataContext dataContext)
		{
			var us = new UserSettings()
			{
				CreatePrivateFoldersForImports = _gs.AutoCreatePrivateFolders,
				DefaultPermissionForPrivateFolders = _gs.DefaultPrivateFolderPermission,
				Suggest = _gs.CanSuggest,
				ClickableLinks = _gs.ClickableLinks,
				WarnLinks = _gs.WarnLinks,
				NoClientTab = _gs.NoClientTab,
				NoProxyTab = _gs.NoProxyTab,
				ProxyDomain = _gs.ProxyDomain,
				SshProxyPort = _gs.SshProxyPort,
				SshServerKey = _gs.SshProxyServerKey,
				RdpProxyAddress = _gs.RdpProxyAddress,
				AckOfflineAccess = _gs.AckOfflineAccess,
				LockLanguage = _gs.LockLanguage,
				EnableSshRecording = _gs.EnableSshRecording,
				EnableLoginNewsFeed = _gs.EnableLoginNewsFeed,
				EnableLicenseNewsFeed = _gs.EnableLicenseNewsFeed,
				EnableVersioningInfo = _gs.EnableVersioningInfo,
				UserAlertThreshold = _gs.UserAlertThreshold,
				ResetUserAlertThreshold = _gs.ResetUserAlertThreshold,
				WebInterfaceBackgroundColor = _gs.WebInterfaceBackgroundColour
			};
			return us;
		}

		/// <summary>
		/// Writes the same twenty settings one setter at a time; if a setter throws, the settings
		/// before it have already been passed on and the ones after it have not.
		/// </summary>
		public void UpdateUserSettingsNoUser(BelriZoDataContext dataContext, UserSettings userSettings)
		{
			_gs.SetCanSuggest(dataContext, userSettings.Suggest);
			_gs.SetProxyDomain(dataContext, userSettings.ProxyDomain);
			_gs.SetNoClientTab(dataContext, userSettings.NoClientTab);
			_gs.SetNoProxyTab(dataContext, userSettings.NoProxyTab);
			_gs.SetClickableLinks(dataContext, userSettings.ClickableLinks);
			_gs.SetWarnLinks(dataContext, userSettings.WarnLinks);
			_gs.SetAutoCreatePrivateFolders(dataContext, userSettings.CreatePrivateFoldersForImports);
			_gs.SetDefaultPrivateFolderPermission(dataContext, userSettings.DefaultPermissionForPrivateFolders);
			_gs.SetSshProxyPort(dataContext, userSettings.SshProxyPort);
			_gs.SetSshProxyServerKey(dataContext, userSettings.SshServerKey);
			_gs.SetRdpProxyAddress(dataContext, userSettings.RdpProxyAddress);
			_gs.SetAckOfflineAccess(dataContext, userSettings.AckOfflineAccess);
			_gs.SetLockLanguage(dataContext, userSettings.LockLanguage);
			_gs.SetEnableSshRecording(dataContext, userSettings.EnableSshRecording);
			_gs.SetEnableLoginNewsFeed(dataContext, userSettings.EnableLoginNewsFeed);
			_gs.SetEnableLicenseNewsFeed(dataContext, userSettings.EnableLicenseNewsFeed);
			_gs.SetEnableVersioningInfo(dataContext, userSettings.EnableVersioningInfo);
			_gs.SetUserAlertThreshold(dataContext, userSettings.UserAlertThreshold);
			_gs.SetResetUserAlertThreshold(dataContext, userSettings.ResetUserAlertThreshold);
			_gs.SetWebInterfaceBackgroundColour(dataContext, userSettings.WebInterfaceBackgroundColor);
		}

		/// <summary>
		/// Turns the operation context into a data context and sets only the proxy domain, SSH
		/// proxy port and key, and RDP proxy address; the other fields of userSettings are ignored.
		/// </summary>
		public void UpdateUserProxySettingsNoUser(IBelriZoOperationContext context, UserSettings userSettings)
		{
			var dataContext = context.ToDataContext();
			_gs.SetProxyDomain(dataContext, userSettings.ProxyDomain);
			_gs.SetSshProxyPort(dataContext, userSettings.SshProxyPort);
			_gs.SetSshProxyServerKey(dataContext, userSettings.SshServerKey);
			_gs.SetRdpProxyAddress(dataContext, userSettings.RdpProxyAddress);
		}
	}
}
