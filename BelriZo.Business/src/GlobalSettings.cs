/*
 * Stores application-wide settings as rows of key plus string value and exposes them as typed
 * properties. Each setting has a key constant and a default constant, and the static _defaults
 * table pairs them. Initialize writes any key that has no row yet, using _defaultsReset values on
 * a reset edition, and ClearResetSettings deletes the rows for those reset-sensitive keys. At run
 * time every getter reads the stored string through the injected business layer and parses it into
 * a bool, Guid, int or string, and every setter turns its value into a string and hands it back to
 * that layer. GetByKey, GetDefaults and GetNonDefaults give access by setting name for callers
 * that do not use the properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using Pleasant.Core;
using MelveTec;

namespace BelriZo.Business
{
    /// <summary>
    /// The only instance state is _bl; every property get and set goes through it, so nothing is
    /// cached in this class and each read reflects what the business layer returns at that moment.
    /// </summary>
    public class GlobalSettings : IGlobalSettings
    {
        /// <summary>
        /// A Guid cannot be a const, so this default is a static readonly field. Static field
        /// initializers run in textual order, so this field must stay above _defaults; if it were
        /// declared below, _defaults would capture default(Guid) instead of
        /// DatabaseInitializer.DefaultPermSetAdminFull.
        /// </summary>
        public static readonly Guid DefaultPermissionForPrivateFoldersValue = DatabaseInitializer.DefaultPermSetAdminFull;

        /// <summary>
        /// Each Key constant is the exact string stored as ISetting.Key, and Initialize and
        /// ClearResetSettings match stored rows on it. Changing a key string leaves the old row
        /// behind, and the next Initialize creates a new row holding the default.
        /// </summary>
        public const string SuggestKey = "Suggest";

        /// <summary>
        /// Each Value constant is the default that Initialize writes when its key is absent.
        /// Booleans are stored through ToString as "True" or "False", and bool.Parse reads either
        /// back.
        /// </summary>
        public const bool SuggestValue = true;

        public const string NoClientTabKey = "NoClientTab";

        public const bool NoClientTabValue = false;

        /// <summary>
        /// Used instead of NoClientTabValue only when Initialize runs with isResetEdition true, so
        /// on such an edition the client tab setting starts out true rather than false.
        /// </summary>
        public const bool NoClientTabValueReset = true;

        public const string NoProxyTabKey = "NoProxyTab";

        public const bool NoProxyTabValue = false;

        /// <summary>
        /// Reset-edition default for NoProxyTab, taken from _defaultsReset in the same way as
        /// NoClientTabValueReset.
        /// </summary>
        public const bool NoProxyTabValueReset = true;

        public const string DefaultPermissionForPrivateFoldersKey = "DefaultPermissionForPrivateFolders";

        public const string AutoCreatePrivateFolderKey = "AutoCreatePrivateFolder";

        public const bool AutoCreatePrivateFolderValue = true;

        public const string ProxyDomainKey = "ProxyDomain";

        public const string ProxyDomainValue = "proxy.net";

        public const string ClickableLinksKey = "ClickableLinks";

        public const bool ClickableLinksValue = true;

        public const string WarnLinksKey = "WarnLinks";

        public const bool WarnLinksValue = true;

        public const string SshProxyPortKey = "SshProxyPort";

        /// <summary>
        /// Besides being the SshProxyPort default, this is what GetIntegerOption returns whenever
        /// the stored text for an integer key is blank.
        /// </summary>
        public const int SshProxyPortValue = 22;

        public const string SshProxyServerKeyKey = "SshProxyServerKey";

        public const string SshProxyServerKeyValue = "";

        public const string RdpProxyAddressKey = "RdpProxyAddress";

        public const string RdpProxyAddressValue = "";

        /// <summary>
        /// The stored key string differs from the constant's name. Code refers to the constant,
        /// while the database row carries this string, so lookups by the constant's name would not
        /// find the row.
        /// </summary>
        public const string AckOfflineAccessKey = "AcknowledgedOfflineAccessWarning";

        public const bool AckOfflineAccessValue = false;

        public const string LockLanguageKey = "LockLanguageCode";

        public const string LockLanguageValue = "auto";

        public const string EnableSshRecordingKey = "EnableSshRecording";

        public const bool EnableSshRecordingValue = false;

        public const string EnableLoginNewsFeedKey = "EnableLoginNewsFeed";

        public const bool EnableLoginNewsFeedValue = true;

        public const string EnableLicenseNewsFeedKey = "EnableLicenseNewsFeed";

        public const bool EnableLicenseNewsFeedValue = true;

        public const string EnableVersioningInfoKey = "EnableVersioningInfo";

        public const bool EnableVersioningInfoValue = true;

        public const string UserAlertThresholdKey = "UserAlertThreshold";

        public const int UserAlertThresholdValue = 0;

        public const string ResetUserAlertThresholdKey = "ResetUserAlertThreshold";

        public const int ResetUserAlertThresholdValue = 0;

        /// <summary>
        /// As with AckOfflineAccessKey, the stored name differs from the constant's name, and only
        /// the string value is written to storage.
        /// </summary>
        public const string WebInterfaceBackgroundColourKey = "WebClientBackgroundColour";

        public const string WebInterfaceBackgroundColourValue = "standard";

        #region Setting/Removing


        /// <summary>
        /// Every setting this class handles appears here once with its default; Initialize walks
        /// this table and GetDefaults copies it. A new key needs an entry here, an entry in
        /// _nonDefaults and a case in GetByKey, otherwise Initialize never seeds it.
        /// </summary>
        private static readonly Dictionary<string, object> _defaults = new Dictionary<string, object>
        {
            { SuggestKey, SuggestValue },
            { NoClientTabKey, NoClientTabValue },
            { NoProxyTabKey, NoProxyTabValue },
            { DefaultPermissionForPrivateFoldersKey, DefaultPermissionForPrivateFoldersValue },
            { AutoCreatePrivateFolderKey, AutoCreatePrivateFolderValue },
            { ProxyDomainKey, ProxyDomainValue },
            { ClickableLinksKey, ClickableLinksValue },
            { WarnLinksKey, WarnLinksValue },
            { SshProxyPortKey, SshProxyPortValue },
            { SshProxyServerKeyKey, SshProxyServerKeyValue },
            { RdpProxyAddressKey, RdpProxyAddressValue },
            { AckOfflineAccessKey, AckOfflineAccessValue },
            { LockLanguageKey, LockLanguageValue },
            { EnableSshRecordingKey, EnableSshRecordingValue },
            { EnableLoginNewsFeedKey, EnableLoginNewsFeedValue },
            { EnableLicenseNewsFeedKey, EnableLicenseNewsFeedValue },
            { EnableVersioningInfoKey, EnableVersioningInfoValue },
            { UserAlertThresholdKey, UserAlertThresholdValue },
            { ResetUserAlertThresholdKey, ResetUserAlertThresholdValue },
            { WebInterfaceBackgroundColourKey, WebInterfaceBackgroundColourValue }
        };

        /// <summary>
        /// Overrides for the keys whose default differs on a reset edition. Initialize consults
        /// this table only when isResetEdition is true, and ClearResetSettings deletes exactly
        /// these keys from storage.
        /// </summary>
        private static readonly Dictionary<string, object> _defaultsReset = new Dictionary<string, object>
        {
            { NoClientTabKey, NoClientTabValueReset },
            { NoProxyTabKey, NoProxyTabValueReset }
        };

        /// <summary>
        /// Pairs each key with an alternative value: booleans are negated, strings get a suffix
        /// appended, and the integer settings get 32 or 10 where their defaults are 22 and 0.
        /// GetNonDefaults hands out a copy of this table; nothing in this class writes these values
        /// to storage.
        /// </summary>
        private static readonly Dictionary<string, object> _nonDefaults = new Dictionary<string, object>
        {
            { SuggestKey, !SuggestValue },
            { NoClientTabKey, !NoClientTabValue },
            { NoProxyTabKey, !NoProxyTabValue },
            { DefaultPermissionForPrivateFoldersKey, Guid.Empty },
            { AutoCreatePrivateFolderKey, !AutoCreatePrivateFolderValue },
            { ProxyDomainKey, ProxyDomainValue + "abcd" },
            { ClickableLinksKey, !ClickableLinksValue },
            { WarnLinksKey, !WarnLinksValue },
            { SshProxyPortKey, 32 },
            { SshProxyServerKeyKey, SshProxyServerKeyValue + "abcd" },
            { RdpProxyAddressKey, RdpProxyAddressValue + "10" },
            { AckOfflineAccessKey, !AckOfflineAccessValue },
            { LockLanguageKey, LockLanguageValue + "-ab" },
            { EnableSshRecordingKey, !EnableSshRecordingValue },
            { EnableLoginNewsFeedKey, !EnableLoginNewsFeedValue },
            { EnableLicenseNewsFeedKey, !EnableLicenseNewsFeedValue },
            { EnableVersioningInfoKey, !EnableVersioningInfoValue },
            { UserAlertThresholdKey, 10 },
            { ResetUserAlertThresholdKey, 10 },
            { WebInterfaceBackgroundColourKey, "blue" }
        };

        /// <summary>
        /// Seeds storage so every key in _defaults has a row, without overwriting rows that already
        /// exist. A second run only adds keys deleted in the meantime, such as the reset keys
        /// removed by ClearResetSettings.
        /// </summary>
        public static void Initialize(bool isResetEdition)
        {
            foreach (var setting in _defaults)
            {
                var key = setting.Key;
                var value = setting.Value;
                // On a reset edition, NoClientTab and NoProxyTab take their reset value (true)
                // instead of false; every other key uses its _defaults value unchanged.
                if (isResetEdition && _defaultsReset.ContainsKey(key))
                {
                    value = _defaultsReset[key];
                }
                // Each key is looked up and saved in its own DataScope rather than in one scope
                // for the whole loop.
                using (var dataContext = new DataScope())
                {
                    // SingleOrDefault yields null when no row has this key, and throws if more
                    // than one row does.
                    var item = dataContext.Repository.Linq<ISetting>().SingleOrDefault(s => s.Key == key);
                    if (item != null)
                    {
                        // An existing row wins whatever its value, so a stored choice is never
                        // replaced by a default.
                        continue;
                    }
                    item = dataContext.Repository.New<ISetting>();
                    item.Key = key;
                    // Values are stored as text: true becomes "True", 22 becomes "22", and a Guid
                    // becomes its hyphenated 36-character form, which the typed getters parse
                    // back.
                    item.Value = value.ToString();
                    dataContext.Repository.SaveAndFlush(item);
                }
            }
        }

        /// <summary>
        /// Removes the stored rows for the keys in _defaultsReset, so that a later Initialize
        /// writes them again, using the reset values if isResetEdition is true.
        /// </summary>
        public static void ClearResetSettings()
        {
            using (var dataContext = new DataScope())
            {
                var resetKeys = _defaultsReset.Keys.ToList();
                var resetSettings = dataContext.Repository.Linq<ISetting>().Where(m => resetKeys.Contains(m.Key));
                foreach (var m in resetSettings)
                {
                    dataContext.Repository.Delete(m);
                }

                // The deletes are flushed once after the loop, not per row.
                dataContext.Repository.Flush();
            }

        }

        #endregion

        #region Logic for getting and setting options

        private IBelriZoBusinessLayer _bl;

        /// <summary>
        /// Builds its own BelriZoBusinessLayer; the other constructor lets a caller supply the
        /// layer instead.
        /// </summary>
        public GlobalSettings()
            : this(new BelriZoBusinessLayer())
        {
        }

        public GlobalSettings(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        // This is the function that handles writing values.
        private void SetOption(BelriZoDataContext dataContext, string key, object value, bool restrictLogging = false)
        {
            // A null value is forwarded as null rather than as text. Any other value is stored
            // through ToString, so a Guid is stored in its hyphenated form and a bool as "True" or
            // "False".
            var strValue = value == null ? null : value.ToString();
            // dataContext is null when this is called from a property setter and is the caller's
            // context when called from a SetX method. restrictLogging is true only for calls from
            // SetSshProxyServerKey and SetRdpProxyAddress.
            _bl.SaveOrUpdateSetting(dataContext, key, strValue,restrictLogging);
        }

        private bool GetBooleanOption(string key)
        {
            var option = _bl.ReadSetting(key);
            // bool.Parse accepts "True" or "False" in any casing, with surrounding whitespace.
            // Other text throws FormatException and null throws ArgumentNullException, so bad
            // stored text surfaces as an exception rather than falling back to a default.
            var boolValue = bool.Parse(option);
            return boolValue;
        }

        private Guid GetGuidOption(string key)
        {
            var option = _bl.ReadSetting(key);
            // Guid.Parse accepts the standard formats, including the hyphenated ToString output
            // written by SetOption and Initialize; any other text throws FormatException.
            var guidValue = Guid.Parse(option);
            return guidValue;
        }

        private string GetStringOption(string key)
        {
            // Returned exactly as stored, with no parsing and no fallback.
            var option = _bl.ReadSetting(key);
            return option;
        }

        private int GetIntegerOption(string key)
        {
            var option = _bl.ReadSetting(key);
            // A null, empty or whitespace-only stored value returns SshProxyPortValue (22) for
            // whichever integer key was requested, without calling int.Parse.
            if (string.IsNullOrWhiteSpace(option))
            {
                // defaults to ssh
                return SshProxyPortValue;
            }
            // int.Parse throws FormatException for non-numeric text and OverflowException for
            // values outside the Int32 range, for example "3000000000".
            var strValue = int.Parse(option);
            return strValue;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Whether to suggest credentials to users or not.
        /// </summary>
        public bool CanSuggest
        {
            // Every property getter reads and parses the stored value on each call, and every
            // property setter writes at once through SetOption with no data context. Each matching
            // SetX method writes the same key inside a context the caller supplies.
            get { return GetBooleanOption(SuggestKey); }
            set { SetOption(null, SuggestKey, value); }
        }

        public void SetCanSuggest(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, SuggestKey, value);
        }


        /// <summary>
        /// Whether to hide the client tab.
        /// </summary>
        public bool NoClientTab
        {
            get { return GetBooleanOption(NoClientTabKey); }
            set { SetOption(null, NoClientTabKey, value); }
        }

        public void SetNoClientTab(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, NoClientTabKey, value);
        }

        /// <summary>
        /// Whether to hide the proxy tab.
        /// </summary>
        public bool NoProxyTab
        {
            get { return GetBooleanOption(NoProxyTabKey); }
            set { SetOption(null, NoProxyTabKey, value); }
        }

        public void SetNoProxyTab(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, NoProxyTabKey, value);
        }


        /// <summary>
        /// ID of permission that the group is to use to view private root folders.
        /// 
        /// The ID points to a PermissionSet.
        /// </summary>
        public Guid DefaultPrivateFolderPermission
        {
            get { return GetGuidOption(DefaultPermissionForPrivateFoldersKey); }
            // Written through Guid.ToString; the getter above parses it back with Guid.Parse.
            set { SetOption(null, DefaultPermissionForPrivateFoldersKey, value); } 
        }

        public void SetDefaultPrivateFolderPermission(BelriZoDataContext dataContext, Guid value)
        {
            SetOption(dataContext, DefaultPermissionForPrivateFoldersKey, value);
        }


        /// <summary>
        /// Private root folders will be created for new users if AutoCreatePrivateFolders is enabled.
        /// </summary>
        public bool AutoCreatePrivateFolders
        {
            get { return GetBooleanOption(AutoCreatePrivateFolderKey); }
            set { SetOption(null, AutoCreatePrivateFolderKey, value); }
        }

        public void SetAutoCreatePrivateFolders(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, AutoCreatePrivateFolderKey, value);
        }

        /// <summary>
        /// Domain used by the proxy.
        /// </summary>
        public string ProxyDomain
        {
            get { return GetStringOption(ProxyDomainKey); }
            set { SetOption(null, ProxyDomainKey, value); }
        }

        public void SetProxyDomain(BelriZoDataContext dataContext, string value)
        {
            SetOption(dataContext, ProxyDomainKey, value);
        }


        /// <summary>
        /// Whether links that are authenticated should be clickable.
        /// </summary>
        public bool ClickableLinks
        {
            get { return GetBooleanOption(ClickableLinksKey); }
            set { SetOption(null, ClickableLinksKey, value); }
        }

        public void SetClickableLinks(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, ClickableLinksKey, value);
        }

        /// <summary>
        /// Whether to warn the user when a link is clicked.
        /// </summary>
        public bool WarnLinks
        {
            get { return GetBooleanOption(WarnLinksKey); }
            set { SetOption(null, WarnLinksKey, value); }
        }

        public void SetWarnLinks(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, WarnLinksKey, value);
        }

        /// <summary>
        /// This port is used to communicate with the remote equipment.
        /// </summary>
        public int SshProxyPort
        {
            get { return GetIntegerOption(SshProxyPortKey); }
            // Any int is accepted and stored; no port range is checked here.
            set { SetOption(null, SshProxyPortKey, value); }
        }

        public void SetSshProxyPort(BelriZoDataContext dataContext, int value)
        {
            SetOption(dataContext, SshProxyPortKey, value);
        }


        public string SshProxyServerKey
        {
            get { return GetStringOption(SshProxyServerKeyKey); }
            set { SetOption(null, SshProxyServerKeyKey, value); }
        }

        public void SetSshProxyServerKey(BelriZoDataContext dataContext, string value)
        {
            // Passes restrictLogging true, which SetOption forwards to SaveOrUpdateSetting. The
            // SshProxyServerKey property setter above passes the default of false.
            SetOption(dataContext, SshProxyServerKeyKey, value,true);
        }


        /// <summary>
        ///  This is the network address that the client connects to.
        ///  It is sent to the proxy as the destination to connect to.
        /// </summary>
        public string RdpProxyAddress
        {
            get { return GetStringOption(RdpProxyAddressKey); }
            set { SetOption(null, RdpProxyAddressKey, value); }
        }

        public void SetRdpProxyAddress(BelriZoDataContext dataContext, string value)
        {
            // Passes restrictLogging true, like SetSshProxyServerKey, whereas the RdpProxyAddress
            // property setter passes false.
            SetOption(dataContext, RdpProxyAddressKey, value,true);
        }


        /// <summary>
        /// Whether the offline proxy display has been acknowledged.
        /// </summary>
        public bool AckOfflineAccess
        {
            get { return GetBooleanOption(AckOfflineAccessKey); }
            set { SetOption(null, AckOfflineAccessKey, value); }
        }

        public void SetAckOfflineAccess(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, AckOfflineAccessKey, value);
        }

        /// <summary>
        /// Language code the interface is locked to.
        /// </summary>
        public string LockLanguage
        {
            get { return GetStringOption(LockLanguageKey); }
            set { SetOption(null, LockLanguageKey, value); }
        }

        public void SetLockLanguage(BelriZoDataContext dataContext, string value)
        {
            SetOption(dataContext, LockLanguageKey, value);
        }


        /// <summary>
        /// Whether to record SSH sessions.
        /// </summary>
        public bool EnableSshRecording
        {
            get { return GetBooleanOption(EnableSshRecordingKey); }
            set { SetOption(null, EnableSshRecordingKey, value); }
        }

        public void SetEnableSshRecording(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, EnableSshRecordingKey, value);
        }


        public bool EnableLoginNewsFeed
        {
            get { return GetBooleanOption(EnableLoginNewsFeedKey); }
            set { SetOption(null, EnableLoginNewsFeedKey, value); }
        }

        public void SetEnableLoginNewsFeed(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, EnableLoginNewsFeedKey, value);
        }

        public bool EnableLicenseNewsFeed
        {
            get { return GetBooleanOption(EnableLicenseNewsFeedKey); }
            set { SetOption(null, EnableLicenseNewsFeedKey, value); }
        }

        public void SetEnableLicenseNewsFeed(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, EnableLicenseNewsFeedKey, value);
        }

        /// <summary>
        /// Whether to display versioning info on the website.
        /// </summary>
        public bool EnableVersioningInfo
        {
            get { return GetBooleanOption(EnableVersioningInfoKey); }
            set { SetOption(null, EnableVersioningInfoKey, value); }
        }

        /// <summary>
        /// Amount of failed login attempts before a user shows up in the alerts
        /// list.  When 0 it does not show up at all.
        /// </summary>
        public int UserAlertThreshold
        {
            get { return GetIntegerOption(UserAlertThresholdKey); }
            set { SetOption(null, UserAlertThresholdKey, value); }
        }

        public void SetUserAlertThreshold(BelriZoDataContext dataContext, int value)
        {
            SetOption(dataContext, UserAlertThresholdKey, value);
        }


        /// <summary>
        /// Amount of failed reset attempts before a user shows up in the alerts
        /// list.  When 0 it does not show up at all.
        /// </summary>
        public int ResetUserAlertThreshold
        {
            get { return GetIntegerOption(ResetUserAlertThresholdKey); }
            set { SetOption(null, ResetUserAlertThresholdKey, value); }
        }

        public void SetResetUserAlertThreshold(BelriZoDataContext dataContext, int value)
        {
            SetOption(dataContext, ResetUserAlertThresholdKey, value);
        }

        
        /// <summary>
        /// Setter method for EnableVersioningInfo, declared apart from its property; it writes the
        /// same key as the property's setter.
        /// </summary>
        public void SetEnableVersioningInfo(BelriZoDataContext dataContext, bool value)
        {
            SetOption(dataContext, EnableVersioningInfoKey, value);
        }


        /// <summary>
        /// Colour of background on all non internal credentials
        /// </summary>
        public string WebInterfaceBackgroundColour
        {
            get { return GetStringOption(WebInterfaceBackgroundColourKey); }
            set { SetOption(null, WebInterfaceBackgroundColourKey, value); }
        }

        public void SetWebInterfaceBackgroundColour(BelriZoDataContext dataContext, string value)
        {
            SetOption(dataContext, WebInterfaceBackgroundColourKey, value);
        }

        #endregion

        #region Get possible values

        /// <summary>
        /// Gets a setting by its key.  It's a property, so wrap basically.
        /// </summary>
        public object GetByKey(string key)
        {
            // A C# switch on a string compares keys by ordinal, case-sensitive equality, so
            // "suggest" falls through to the default branch. Each case calls a property getter, so
            // the result is read and parsed fresh, and bool, int and Guid results are returned
            // boxed as object.
            switch (key)
            {
                case SuggestKey:
                    return CanSuggest;
                case NoClientTabKey:
                    return NoClientTab;
                case NoProxyTabKey:
                    return NoProxyTab;
                case DefaultPermissionForPrivateFoldersKey:
                    return DefaultPrivateFolderPermission;
                case AutoCreatePrivateFolderKey:
                    return AutoCreatePrivateFolders;
                case ProxyDomainKey:
                    return ProxyDomain;
                case ClickableLinksKey:
                    return ClickableLinks;
                case WarnLinksKey:
                    return WarnLinks;
                case SshProxyPortKey:
                    return SshProxyPort;
                case SshProxyServerKeyKey:
                    return SshProxyServerKey;
                case RdpProxyAddressKey:
                    return RdpProxyAddress;
                case AckOfflineAccessKey:
                    return AckOfflineAccess;
                case LockLanguageKey:
                    return LockLanguage;
                case EnableSshRecordingKey:
                    return EnableSshRecording;
                case EnableLoginNewsFeedKey:
                    return EnableLoginNewsFeed;
                case EnableLicenseNewsFeedKey:
                    return EnableLicenseNewsFeed;
                case EnableVersioningInfoKey:
                    return EnableVersioningInfo;
                case UserAlertThresholdKey:
                    return UserAlertThreshold;
                case ResetUserAlertThresholdKey:
                    return ResetUserAlertThreshold;
                case WebInterfaceBackgroundColourKey:
                    return WebInterfaceBackgroundColour;
                default:
                    // Any key not among the 20 key constants, including null, throws a plain
                    // Exception with the message "Invalid key".
                    throw new Exception("Invalid key");
            }
        }

        /// <summary>
        /// Gets a hash/dictionary of the default settings.  The key is the setting name.
        /// The value is the default value.
        /// </summary>
        /// <returns>
        /// Returned dictionary can be modified without affecting the original.  This is because it is a copy.
        /// </returns>
        public Dictionary<string, object> GetDefaults()
        {
            // Copies the 20 entries into a new dictionary, so adding, removing or replacing
            // entries in the result leaves _defaults untouched. The values themselves are
            // immutable strings, bools, ints and a Guid.
            return new Dictionary<string, object>(_defaults);
        }

        /// <summary>
        /// Gets a hash/dictionary of settings that are not the defaults.  The key is the setting name.
        /// The value is the non default value.
        /// </summary>
        /// <returns>
        /// Returned dictionary can be modified without affecting the original.  This is because it is a copy.
        /// </returns>
        public Dictionary<string, object> GetNonDefaults()
        {
            // Same copy as GetDefaults, but taken from _nonDefaults.
            return new Dictionary<string, object>(_nonDefaults);
        }


        #endregion
    }
}
