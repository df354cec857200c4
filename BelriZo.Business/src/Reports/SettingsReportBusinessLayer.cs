/*
 * Builds a snapshot report of every system setting. GetSettingsReport first records a successful
 * "report triggered" audit event and builds the identity configuration once. Inside one DataScope
 * it then copies global settings and queries the repository for audit event types, directories,
 * access levels, roles, client configuration files and configuration rules. The user configuration
 * and the per-policy summaries come from helpers that open their own DataScope and receive the
 * same identity configuration. The private helpers group audit event types into a two-level
 * category tree, reduce roles to names, and map each user policy to the users and roles it applies
 * to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using Pleasant;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using IRole = BelriZo.Business.Data.IRole;
using IUser = BelriZo.Business.Data.IUser;
using IUserPolicy = BelriZo.Business.Data.IUserPolicy;
using IUserDirectory = BelriZo.Business.Data.IUserDirectory;

namespace BelriZo.Business.Reports
{
    /// <summary>
    /// Holds only injected services, so the instance keeps no per-report state between calls.
    /// </summary>
    public class SettingsReportBusinessLayer : ISettingsReportBusinessLayer
    {
        private readonly IAuditService _auditService;
        private readonly IGlobalSettings _globalSettings;
        private readonly IPrimaryAssemblyProvider _primaryAssemblyProvider;
        private readonly IVersionInfoProvider _versionInfoProvider;
        private readonly IDirectoryConnectionFactory _directoryConnectionFactory;
        private readonly IIdentityConfigurationSource _identityConfigurationSource;
        public SettingsReportBusinessLayer(IAuditService auditService, IGlobalSettings globalSettings, IPrimaryAssemblyProvider primaryAssemblyProvider, IVersionInfoProvider versionInfoProvider, IDirectoryConnectionFactory directoryConnectionFactory, IIdentityConfigurationSource identityConfigurationSource)
        {
            _auditService = auditService;
            _globalSettings = globalSettings;
            _primaryAssemblyProvider = primaryAssemblyProvider;
            _versionInfoProvider = versionInfoProvider;
            _directoryConnectionFactory = directoryConnectionFactory;
            _identityConfigurationSource = identityConfigurationSource;
        }

        public SettingsReport GetSettingsReport(IBelriZoOperationContext dataContext)
        {
            using (var scope = new DataScope())
            {
                // The audit event is recorded before any data is read, so a report that fails
                // later still appears as triggered.
                AuditData auditData = new AuditData();
                auditData["reportType"] = ReportType.AllSettings.ToString();
                this._auditService.Success(dataContext, AuditEventBase.ReportTriggered, new AuditObjects(null, null, auditData));

                // Built once and passed to both helpers, so the user configuration and the policy
                // summaries see the same configuration.
                IIdentityConfiguration identityConfig = _identityConfigurationSource.Build();

                var report = new SettingsReport();
                report.Version = _primaryAssemblyProvider.PrimaryAssembly != null ? _versionInfoProvider.Version.ToString() : "0.0.0.0";
                report.AutomaticallyCreatePrivateFoldersForImports = _globalSettings.AutoCreatePrivateFolders;
                // Loads the permission set whose id is stored in global settings and converts it
                // into the report's permission form.
                report.DefaultPrivateFolderAccessLevel = PermissionSet.FromDataModel(scope.Repository.Single<IPermissionSet>(_globalSettings.DefaultPrivateFolderPermission));
                report.ClickableHomepageLinks = _globalSettings.ClickableLinks;
                report.WarnLinks = _globalSettings.WarnLinks;
                report.HideDownloadTabForNonLoggedIn = _globalSettings.NoClientTab;
                report.HideProxyTabForNonLoggedIn = _globalSettings.NoProxyTab;
                report.ShowSuggestionsInput = _globalSettings.CanSuggest;
                report.ProxyDomainName = _globalSettings.ProxyDomain;
                report.SshProxyPort = _globalSettings.SshProxyPort;
                report.SshProxyServerKey = _globalSettings.SshProxyServerKey;
                report.RdpProxyAddress = _globalSettings.RdpProxyAddress;
                report.AckOfflineAccess = _globalSettings.AckOfflineAccess;
                report.LockLanguage = _globalSettings.LockLanguage;
                report.EnableSshRecording = _globalSettings.EnableSshRecording;
                report.EnableLoginNewsFeed = _globalSettings.EnableLoginNewsFeed;
                report.EnableLicenseNewsFeed = _globalSettings.EnableLicenseNewsFeed;
                report.EnableVersioningInfo = _globalSettings.EnableVersioningInfo;
                report.UserAlertThreshold = _globalSettings.UserAlertThreshold;
                report.ResetUserAlertThreshold = _globalSettings.ResetUserAlertThreshold;
                // Only audit event types not flagged Unused are reported.
                report.LoggingSettingsCategoryDictionary = CreateAuditEventReportItems(scope.Repository.List<IAssignedAuditEventType>().Where(aaet => !aaet.Unused));
                report.ActiveDirectories = scope.Repository.Linq<IUserDirectory>().Select(ud => new SettingsReportUserDirectory(ud, _directoryConnectionFactory)).ToList();
                report.AccessLevels = scope.Repository.Linq<IPermissionSet>().Select(ps => new SettingsReportPermission(ps)).ToList();
                report.Roles = CreateRoleReportItems(scope.Repository.List<IRole>());
                report.ConfigurationFiles = scope.Repository.Linq<IClientConfig>().Select(cc => new SettingsReportConfigurationFile {FileName = cc.Name}).ToList();
                // Rules without a user are skipped here. A rule with both a user and a role
                // appears in both lists, and a rule with neither appears in neither.
                report.UserRules = scope.Repository.Linq<IConfigRule>().Where(cr=>cr.User != null).Select(cr => new SettingsReportUserRule {Username = cr.User.UserName, ConfigurationFile = cr.ClientConfig.Name}).ToList();
                // The rule's SortOrder is kept so the order of role rules can be shown.
                report.RoleRules = scope.Repository.Linq<IConfigRule>().Where(cr => cr.Role != null).Select(cr => new SettingsReportRoleRule { RoleName = cr.Role.Name, ConfigurationFile = cr.ClientConfig.Name, SortOrder = cr.SortOrder }).ToList();
                report.UsersConfig = CreateUsersConfig(identityConfig);
                report.UsersPolicies = CreateUsersPolicies(identityConfig);
                return report;
            }
        }

        /// <summary>
        /// Groups audit event types by the first entry of CategoryList. The second entry, if
        /// present, becomes a subcategory, and any further entries are ignored. Example:
        /// ["Security","Login"] goes to result["Security"].SubCategoryDictionary["Login"].Members,
        /// while ["Security"] goes to result["Security"].Members.
        /// </summary>
        private Dictionary<string, SettingsReportAuditEventCategory> CreateAuditEventReportItems(IEnumerable<IAssignedAuditEventType> auditEventTypes)
        {
            Dictionary<string, SettingsReportAuditEventCategory> result = new Dictionary<string, SettingsReportAuditEventCategory>();
            foreach (IAssignedAuditEventType t in auditEventTypes)
            {
                string categoryName;
                // A null or empty CategoryList places the event under the fixed name "Unknown
                // Event Type".
                if (t.CategoryList != null && t.CategoryList.Any())
                {
                    categoryName = t.CategoryList[0];
                }
                else
                {
                    categoryName = "Unknown Event Type";
                }

                SettingsReportAuditEventCategory category;
                // The first event seen for a name creates its category, and later events with the
                // same name reuse it, so each name appears once.
                if (result.ContainsKey(categoryName) == false)
                {
                    category = new SettingsReportAuditEventCategory();
                    category.Name = categoryName;
                    result.Add(categoryName, category);
                }
                else
                {
                    category = result[categoryName];
                }

                // Events with a second category level are added only to the subcategory, not to
                // the parent's Members.
                if (t.CategoryList != null &&  t.CategoryList.Length > 1)
                {
                    string subCategoryName = t.CategoryList[1];
                    SettingsReportAuditEventCategory subCategory;
                    if (category.SubCategoryDictionary.ContainsKey(subCategoryName) == false)
                    {
                        subCategory = new SettingsReportAuditEventCategory();
                        subCategory.Name = subCategoryName;
                        category.SubCategoryDictionary.Add(subCategoryName, subCategory);
                    }
                    else
                    {
                        subCategory = category.SubCategoryDictionary[subCategoryName];
                    }
                    subCategory.Members.Add(new SettingsReportAuditEventType {Name = t.Name, Value = t.Enabled});
                }
                else
                {

                    category.Members.Add(new SettingsReportAuditEventType {Name = t.Name, Value = t.Enabled});
                }
            }
            return result;
        }

        /// <summary>
        /// Lists only each role's direct permissions and the names of its immediate child roles.
        /// Deeper descendants and inherited permissions are not expanded.
        /// </summary>
        private List<SettingsReportRole> CreateRoleReportItems(IEnumerable<IRole> roles)
        {
            var result =roles.Select(r => new SettingsReportRole
            {
                Name = r.Name,
                Permissions = r.GetDirectPermissions().Select(ap => ap.Name).ToList(),
                SubRoles = r.ChildRoles.Select(cr => cr.Name).ToList()
            }).ToList();

            return result;
        }

        private SettingsReportUsersConfig CreateUsersConfig(IIdentityConfiguration identityConfig)
        {
            using (var scope = new DataScope())
            {
                // Initial roles are resolved as IRole instances through the identity
                // configuration, and both confirmation flags are copied as they are.
                return new SettingsReportUsersConfig
                {
                    InitialRoles = identityConfig.GetInitialRoles<IRole>().ToList(),
                    EmailConfirmationRequired = identityConfig.EmailConfirmationRequired,
                    ManualConfirmationRequired = identityConfig.ManualConfirmationRequired
                };
            }
        }

        /// <summary>
        /// Produces one summary per stored user policy. Each summary lists the users whose applied
        /// policy it is, the roles assigned to it, and whether it is the configuration's default
        /// policy.
        /// </summary>
        private IList<SettingsReportUserPolicy> CreateUsersPolicies(IIdentityConfiguration identityConfig)
        {
            using (var scope = new DataScope())
            {
                var defaultPolicy = identityConfig.GetDefaultPolicy<IUserPolicy>();
                // Loads every user and resolves the policy that actually applies to each. Example:
                // if alice and bob both resolve to policy P, the lookup for P.Id yields [alice,
                // bob], and a policy no user resolves to yields an empty list.
                var policyToUserMap = scope.Repository.Linq<IUser>().ToLookup(u => u.GetAppliedPolicy<IUserPolicy>(identityConfig).Id, u => u.UserName);

                // AppliedRoles runs a separate role query for each policy, and IsDefaultPolicy
                // compares by Id rather than by reference.
                return scope.Repository.List<IUserPolicy>().Select(p => new SettingsReportUserPolicy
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
                }).ToList();
            }
        }
    }
}
