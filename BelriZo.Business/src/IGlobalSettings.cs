using System;
using System.Collections.Generic;

namespace BelriZo.Business
{
    /// <summary>
    /// Each property pairs with a setter method that takes a data context; the method form is the
    /// one that can persist through that context, while the property only holds the value.
    /// </summary>
    public interface IGlobalSettings
    {
        /// <summary>
        /// Inheritable setting, whether read-only users can see the suggest tab
        /// </summary>
        bool CanSuggest { get; set; }

        void SetCanSuggest(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Inheritable setting, whether users can see the client params tab
        /// </summary>
        bool NoClientTab { get; set; }

        void SetNoClientTab(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Inheritable setting, whether users can see the proxy params tab
        /// </summary>
        bool NoProxyTab { get; set; }

        void SetNoProxyTab(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Inheritable setting, role on private folder creation
        /// </summary>
        Guid DefaultPrivateFolderPermission { get; set; }

        void SetDefaultPrivateFolderPermission(BelriZoDataContext dataContext, Guid value);

        /// <summary>
        /// Inheritable setting, whether to automatically create private folders for roles
        /// </summary>
        bool AutoCreatePrivateFolders { get; set; }

        void SetAutoCreatePrivateFolders(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Inheritable setting, proxy domain
        /// </summary>
        string ProxyDomain { get; set; }

        void SetProxyDomain(BelriZoDataContext dataContext, string value);

        /// <summary>
        /// Inheritable setting, whether to make links in URL fields clickable
        /// </summary>
        bool ClickableLinks { get; set; }

        void SetClickableLinks(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Inheritable setting, whether to give a link warning for links in URL fields
        /// </summary>
        bool WarnLinks { get; set; }

        void SetWarnLinks(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// SSH Proxy bind port
        /// </summary>
        int SshProxyPort { get; set; }

        void SetSshProxyPort(BelriZoDataContext dataContext, int value);

        /// <summary>
        /// SSH Proxy server key
        /// </summary>
        string SshProxyServerKey { get; set; }

        void SetSshProxyServerKey(BelriZoDataContext dataContext, string value);

        /// <summary>
        /// Rdp Proxy bind address
        /// </summary>
        string RdpProxyAddress { get; set; }

        void SetRdpProxyAddress(BelriZoDataContext dataContext, string value);

        /// <summary>
        /// Whether to allow passwords to be revealed during offline access
        /// </summary>
        bool AckOfflineAccess { get; set; }

        void SetAckOfflineAccess(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Enable recording of SSH sessions
        /// </summary>
        bool EnableSshRecording { get; set; }

        void SetEnableSshRecording(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Enable news feed on login screen
        /// </summary>
        bool EnableLoginNewsFeed { get; set; }

        void SetEnableLoginNewsFeed(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Enable license news feed on licensing tab
        /// </summary>
        bool EnableLicenseNewsFeed { get; set; }

        void SetEnableLicenseNewsFeed(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Enable versioning info on News Feed
        /// </summary>
        bool EnableVersioningInfo { get; set; }

        void SetEnableVersioningInfo(BelriZoDataContext dataContext, bool value);

        /// <summary>
        /// Number of user failures before user is locked out
        /// </summary>
        int UserAlertThreshold { get; set; }

        void SetUserAlertThreshold(BelriZoDataContext dataContext, int value);

        /// <summary>
        /// Number of user reset failures before user is locked out
        /// </summary>
        int ResetUserAlertThreshold { get; set; }

        void SetResetUserAlertThreshold(BelriZoDataContext dataContext, int value);

        /// <summary>
        /// Set language override of website
        /// </summary>
        string LockLanguage { get; set; }

        void SetLockLanguage(BelriZoDataContext dataContext, string value);

        /// <summary>
        /// The web interface background hexadecimal colour starting with '#'
        /// </summary>
        string WebInterfaceBackgroundColour { get; set; }

        void SetWebInterfaceBackgroundColour(BelriZoDataContext dataContext, string value);

        /// <summary>
        /// Returns an object, so callers must cast to the type of the named setting.
        /// </summary>
        object GetByKey(string key);

        /// <summary>
        /// Return dictionary of all default values keyed by value name.
        /// Consumer can manage type as necessary.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetDefaults();

        /// <summary>
        /// Return dictionary of all non-default values keyed by value name.
        /// Consumer can manage type as necessary.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetNonDefaults();
    }
}
