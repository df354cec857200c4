/*
 * Builds a read-only snapshot of system configuration for a settings report, with all the work
 * done in the constructor. The constructor reads scalar options from a new GlobalSettings instance
 * inside one DataScope. It then calls the private Create methods in turn, and each fills one or
 * more collection properties from the repository or from the identity configuration. Three of
 * those helpers open their own DataScope rather than use the constructor's. Audit event types are
 * grouped into a tree, at most two levels deep, of SettingsReportAuditEventCategory nodes keyed by
 * category name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Localization;
using BelriZo.Business;
using BelriZo.Business.Data;
using Pleasant;
using MelveTec;
using Pleasant.EnvironmentInfo;
using BeltaTor.DirectoryServices;
using Pleasant.DependencyInjection;
using BeltaTor;
using BeltaTor.Model;
using System.Linq.Expressions;
using IRole = BelriZo.Business.Data.IRole;
using IUser = BelriZo.Business.Data.IUser;
using IUserPolicy = BelriZo.Business.Data.IUserPolicy;
using IUserDirectory = BelriZo.Business.Data.IUserDirectory;

namespace BelriZo.Business.Reports
{
    public class SettingsReport
    {
        /// <summary>
        /// Source for every scalar setting copied in the constructor; it is assigned there and not
        /// read anywhere else in this class.
        /// </summary>
        private IGlobalSettings _gs;

        public string Version { get; set; }
        public bool AutomaticallyCreatePrivateFoldersForImports { get; set; }
        public PermissionSet DefaultPrivateFolderAccessLevel { get; set; }
        public bool ClickableHomepageLinks { get; set; }
        public bool WarnLinks { get; set; }
        public bool HideDownloadTabForNonLoggedIn { get; set; }
        public bool HideProxyTabForNonLoggedIn { get; set; }
        public bool ShowSuggestionsInput { get; set; }
        public string ProxyDomainName { get; set; }
        public int SshProxyPort { get; set; }
        public string SshProxyServerKey { get; set; }
        public string RdpProxyAddress { get; set; }
        public bool AckOfflineAccess { get; set; }
        public string LockLanguage { get; set; }
        public bool EnableSshRecording { get; set; }
        public bool EnableLoginNewsFeed { get; set; }
        public bool EnableLicenseNewsFeed { get; set; }
        public bool EnableVersioningInfo { get; set; }
        public int UserAlertThreshold { get; set; }
        public int ResetUserAlertThreshold { get; set; }
        public IList<SettingsReportPermission> AccessLevels { get; set; }
        public IList<SettingsReportConfigurationFile> ConfigurationFiles { get; set; }
        public IList<SettingsReportUserRule> UserRules { get; set; }
        public IList<SettingsReportRoleRule> RoleRules { get; set; }
        public Dictionary<string, SettingsReportAuditEventCategory> LoggingSettingsCategoryDictionary { get; set; }
        public IList<SettingsReportUserDirectory> ActiveDirectories { get; set; }
        public List<SettingsReportRole> Roles { get; set; }
        public SettingsReportUsersConfig UsersConfig { get; set; }
        public IList<SettingsReportUserPolicy> UsersPolicies { get; set; }

        /// <summary>
        /// All report data is gathered here, so creating an instance queries the repository and
        /// resolves several services through Service.Get.
        /// </summary>
        public SettingsReport()
        {
            _gs = new BelriZo.Business.GlobalSettings();
            using (var scope = new DataScope())
            {
                var assemblyProvider = Service.Get<IPrimaryAssemblyProvider>();
                var versionInfoProvider = Service.Get<IVersionInfoProvider>();
                var dcf = Service.Get<IDirectoryConnectionFactory>();

                Version = assemblyProvider.PrimaryAssembly != null ? versionInfoProvider.Version.ToString() : "0.0.0.0";
                AutomaticallyCreatePrivateFoldersForImports = _gs.AutoCreatePrivateFolders;
                // The global setting holds only a key, so the matching permission set is loaded
                // with Single and converted into the report's PermissionSet type.
                DefaultPrivateFolderAccessLevel = PermissionSet.FromDataModel(scope.Repository.Single<BelriZo.Business.Data.IPermissionSet>(_gs.DefaultPrivateFolderPermission));
                ClickableHomepageLinks = _gs.ClickableLinks;
                WarnLinks = _gs.WarnLinks;
                HideDownloadTabForNonLoggedIn = _gs.NoClientTab;
                HideProxyTabForNonLoggedIn = _gs.NoProxyTab;
                ShowSuggestionsInput = _gs.CanSuggest;
                ProxyDomainName = _gs.ProxyDomain;
                SshProxyPort = _gs.SshProxyPort;
                SshProxyServerKey = _gs.SshProxyServerKey;
                RdpProxyAddress = _gs.RdpProxyAddress;
                AckOfflineAccess = _gs.AckOfflineAccess;
                LockLanguage = _gs.LockLanguage;
                EnableSshRecording = _gs.EnableSshRecording;
                EnableLoginNewsFeed = _gs.EnableLoginNewsFeed;
                EnableLicenseNewsFeed = _gs.EnableLicenseNewsFeed;
                EnableVersioningInfo = _gs.EnableVersioningInfo;
                UserAlertThreshold = _gs.UserAlertThreshold;
                ResetUserAlertThreshold = _gs.ResetUserAlertThreshold;

                // Build all the audit event types for this report
                CreateAuditEventReportItems(
                    scope.Repository.List<IAssignedAuditEventType>()
                    .Where(aaet => !aaet.Unused));

                // Fetch Active Directories
                ActiveDirectories = scope.Repository.Linq<IUserDirectory>()
                    .Select(
                        ud => new SettingsReportUserDirectory(ud, dcf)
                    ).ToList();

                // Fetch Access Levels
                AccessLevels = scope.Repository.Linq<IPermissionSet>()
                    .Select(
                        ps => new SettingsReportPermission(ps)
                    ).ToList();

                // Fetch and create Roles
                CreateRoleReportItems(scope.Repository.List<IRole>());

                // Fetch and create Config rules
                CreateConfigRuleItems();

                // The identity configuration source is resolved here and again on the next line,
                // and each helper calls Build on it separately.
                CreateUsersConfig(Service.Get<IIdentityConfigurationSource>());

                CreateUsersPolicies(Service.Get<IIdentityConfigurationSource>());
            }
        }

        /// <summary>
        /// Groups each audit event type under its first category name and, when present, its
        /// second; names beyond the second are ignored. For example, ["Files","Upload"] lands in
        /// Files → Upload → Members, ["Files"] lands in Files.Members, and a null or empty list
        /// lands in "Unknown Event Type". The dictionary is replaced on each call, so earlier
        /// results are discarded.
        /// </summary>
        private void CreateAuditEventReportItems(IEnumerable<IAssignedAuditEventType> auditEventTypes)
        {
            // Build all the audit event types for this report
            LoggingSettingsCategoryDictionary = new Dictionary<string, SettingsReportAuditEventCategory>();

            foreach (IAssignedAuditEventType aaet in auditEventTypes)
            {
                string newCategoryKey;
                // Both null and empty category lists must be checked before indexing element 0;
                // either case falls into the fallback category.
                if (aaet.CategoryList != null && aaet.CategoryList.Any())
                {
                    newCategoryKey = aaet.CategoryList[0];
                }
                else
                {
                    newCategoryKey = "Unknown Event Type";
                }

                // Create the Category object
                SettingsReportAuditEventCategory newCategory;

                // Get-or-add, so all events sharing a first category name (compared with the
                // default case-sensitive string comparer) end up in one node instead of raising a
                // duplicate-key error.
                if (!LoggingSettingsCategoryDictionary.ContainsKey(newCategoryKey))
                {
                    newCategory = new SettingsReportAuditEventCategory() { Name = newCategoryKey };
                    LoggingSettingsCategoryDictionary.Add(newCategoryKey, newCategory);
                }
                else
                {
                    newCategory = LoggingSettingsCategoryDictionary[newCategoryKey];
                }

                // If it has a subcat, populate underneath the main category node in the dictionary
                if (aaet.CategoryList != null && aaet.CategoryList.Length > 1)
                {
                    string newSubCategoryKey = aaet.CategoryList[1];
                    SettingsReportAuditEventCategory newSubCategory;
                    // Same get-or-add rule one level down, scoped to the parent category's own
                    // dictionary, so equal subcategory names under different parents stay
                    // separate.
                    if (!newCategory.SubCategoryDictionary.ContainsKey(newSubCategoryKey))
                    {
                        newSubCategory = new SettingsReportAuditEventCategory() { Name = newSubCategoryKey };
                        newCategory.SubCategoryDictionary.Add(newSubCategoryKey, newSubCategory);
                    }
                    else
                    {
                        newSubCategory = newCategory.SubCategoryDictionary[newSubCategoryKey];
                    }
                    // Value carries the event type's Enabled flag, so the report shows whether
                    // each event is being audited.
                    newSubCategory.Members.Add(new SettingsReportAuditEventType() { Name = aaet.Name, Value = aaet.Enabled });
                }
                else
                {
                    newCategory.Members.Add(new SettingsReportAuditEventType() { Name = aaet.Name, Value = aaet.Enabled });
                }
            }
        }

        /// <summary>
        /// Each role entry lists only the permission names returned by GetDirectPermissions and the
        /// names of its immediate child roles; deeper descendants are not expanded.
        /// </summary>
        private void CreateRoleReportItems(IEnumerable<IRole> roles)
        {
            Roles = roles.Select(
                r => new SettingsReportRole()
                {
                    Name = r.Name,
                    Permissions = r.GetDirectPermissions().Select(ap => ap.Name).ToList(),
                    SubRoles = r.ChildRoles.Select(cr => cr.Name).ToList()
                }       
            ).ToList();
        }

        /// <summary>
        /// Opens a separate DataScope from the constructor's and fills three lists: the client
        /// configuration file names, and the config rules split by whether they point at a user or
        /// at a role.
        /// </summary>
        private void CreateConfigRuleItems()
        {
            using (var scope = new DataScope())
            {

                ConfigurationFiles = scope.Repository.Linq<IClientConfig>()
                    .Select(
                        cc => new SettingsReportConfigurationFile { FileName = cc.Name }
                    ).ToList();

                // A rule with both a user and a role appears in both UserRules and RoleRules, and
                // a rule with neither appears in neither.
                UserRules = scope.Repository.Linq<IConfigRule>().Where(cr => cr.User != null)
                    .Select(
                        cr => new SettingsReportUserRule
                        {
                            Username = cr.User.UserName,
                            ConfigurationFile = cr.ClientConfig.Name
                        }
                    ).ToList();

                // Only role rules carry SortOrder; user rules drop it.
                RoleRules = scope.Repository.Linq<IConfigRule>().Where(cr => cr.Role != null)
                    .Select(
                        cr => new SettingsReportRoleRule
                        {
                            RoleName = cr.Role.Name,
                            ConfigurationFile = cr.ClientConfig.Name,
                            SortOrder = cr.SortOrder
                        }
                    ).ToList();
            }
        }
        /// <summary>
        /// The initial roles are materialized with ToList while the scope is still open, so the
        /// report holds a list rather than a deferred query.
        /// </summary>
        private void CreateUsersConfig(IIdentityConfigurationSource configSource)
        {
            using (var scope = new DataScope())
            {
                var identityConfig = configSource.Build();
                UsersConfig = new SettingsReportUsersConfig()
                {
                    InitialRoles = identityConfig.GetInitialRoles<IRole>().ToList(),
                    EmailConfirmationRequired = identityConfig.EmailConfirmationRequired,
                    ManualConfirmationRequired = identityConfig.ManualConfirmationRequired
                };
            }
        }

        private void CreateUsersPolicies(IIdentityConfigurationSource configSource)
        {
            using (var scope = new DataScope())
            {
                var identityConfig = configSource.Build();
                // The default policy is resolved once here and later compared by Id to mark
                // exactly the matching policy as default.
                var defaultPolicy = identityConfig.GetDefaultPolicy<IUserPolicy>();
                // Each user's applied policy is worked out once and grouped by policy Id. For
                // example, if users a and b resolve to policy 5, then policyToUserMap[5] yields
                // [a, b], while a policy no user resolves to yields an empty sequence from the
                // lookup rather than an error.
                var policyToUserMap = scope.Repository.Linq<IUser>().ToLookup(u => u.GetAppliedPolicy<IUserPolicy>(identityConfig).Id, u => u.UserName);

                // Each policy's password, lockout and two-factor settings are copied one to one,
                // and AppliedRoles runs its own role query per policy, so the number of queries
                // grows with the number of policies.
                UsersPolicies = scope.Repository.List<IUserPolicy>().Select(
                    p => new SettingsReportUserPolicy()
                    {
                        Name = p.Name,
                        MaxLength = p.PasswordMaxLength,
                        MinLength = p.PasswordMinLength,
                        MinDigits = p.PasswordMinDigits,
                        MinSpecial = p.PasswordMinSpecial,
                        MinLowerCase = p.PasswordMinLower,
                        MinUpperCase = p.PasswordMinUpper,
                        Combination = p.PasswordMinVariety,
                        MaxFailuresBeforeLockout = p.LockoutMaxFailures,
                        LockoutEnabled = p.LockoutEnabled,
                        LockoutDuration = p.LockoutDuration,
                        TwoFactorRequired = p.TwoFactorRequired,
                        AllowRemember = p.TwoFactorAllowRemember,
                        AppliedUsers = policyToUserMap[p.Id].ToList(),
                        AppliedRoles = scope.Repository.Linq<IRole>().Where(r => r.Policy.Id == p.Id).Select(r => r.Name).ToList(),
                        IsDefaultPolicy = p.Id == defaultPolicy.Id
                    }
                ).ToList();
            }

        }
    }

    /// <summary>
    /// Node in the audit category tree; a top-level node can hold event types directly in Members
    /// and also hold named child nodes.
    /// </summary>
    public class SettingsReportAuditEventCategory
    {
        public Dictionary<string, SettingsReportAuditEventCategory> SubCategoryDictionary { get; set; }
        public IList<SettingsReportAuditEventType> Members { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Both collections are created up front so CreateAuditEventReportItems can add to them
        /// without null checks.
        /// </summary>
        public SettingsReportAuditEventCategory()
        {
            Members = new List<SettingsReportAuditEventType>();
            SubCategoryDictionary = new Dictionary<string, SettingsReportAuditEventCategory>();
        }
    }
    /// <summary>
    /// One audit event type's name paired with whether it is enabled.
    /// </summary>
    public class SettingsReportAuditEventType
    {
        public string Name { get; set; }
        public bool Value { get; set; }
    }
    /// <summary>
    /// Holds only the name of a client configuration file as it appears in the report.
    /// </summary>
    public class SettingsReportConfigurationFile
    {
        public string FileName { get; set; }
    }
}
