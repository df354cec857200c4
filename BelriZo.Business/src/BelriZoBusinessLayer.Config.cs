/*
 * Implements the business-layer operations for client configurations, for the rules that assign
 * those configurations to users or roles, and for reading audit-event details. Every Do method
 * opens its own DataScope and checks the caller's rights before it touches data. Write methods
 * then validate input against the repository, record an audit success event, and finally save or
 * delete with a flush. Rule creation and rule update share ValidateCredentialRule, which resolves
 * the referenced client configuration and checks the expiry days. Rules come in three kinds: user
 * rules, role rules, and a default rule that has neither a user nor a role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        #region BusinessLayer client config methods

        /// <summary>
        /// Create a new client configuration.
        /// </summary>
        public Guid DoCreateClientConfig(BelriZoDataContext dataContext, ClientConfig sourceClientConfig)
        {
            // Each operation opens its own DataScope, and the using block disposes it on every
            // exit path, including the access and argument faults thrown below.
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                // Only holders of ClientConfigPermission may create configurations, and the check
                // runs before any repository query.
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to create client configurations."));

                // Name uniqueness is case-insensitive because both sides are lowered: with an
                // existing "Office", a new "OFFICE" lowers to "office" on both sides and is
                // rejected.
                bool duplicate = scope.Repository.Linq<IClientConfig>()
                    .Any(u => u.Name.ToLowerInvariant() == sourceClientConfig.Name.ToLowerInvariant());

                if (duplicate)
                    throw new BLFaultExceptionInvalidArgument(String.Concat("A client configuration already exists with the name \"",
                                                                sourceClientConfig.Name, "\"."));

                // Strip out local client settings stored in the client config xml 
                try
                {
                    // Parsing both validates the XML and yields a tree to prune; a parse failure
                    // surfaces as XmlException and is turned into an invalid-argument fault below.
                    XDocument xDoc = XDocument.Parse(sourceClientConfig.ConfigXml);

                    // Matching is on LocalName only, so an element with one of these names is
                    // removed at any depth and in any namespace, together with all of its
                    // children. The LINQ to XML Remove extension collects the matches before
                    // removing them, so the removal does not disturb the Descendants enumeration.
                    xDoc.Descendants().Where(x =>
                            x.Name.LocalName == "LanaugeFile" ||
                            x.Name.LocalName == "PluginCacheClearOnce" ||
                            x.Name.LocalName == "PluginCachePath" ||
                            x.Name.LocalName == "X" ||
                            x.Name.LocalName == "Y" ||
                            x.Name.LocalName == "Width" ||
                            x.Name.LocalName == "Height" ||
                            x.Name.LocalName == "Maximized" ||
                            x.Name.LocalName == "SplitterHoritzonalFrac" ||
                            x.Name.LocalName == "SplitterVerticalFrac" ||
                            x.Name.LocalName == "Layout" ||
                            x.Name.LocalName == "AlwaysOnTop" ||
                            x.Name.LocalName == "ToolBars" ||
                            x.Name.LocalName == "TanView" ||
                            x.Name.LocalName == "EntryListColumnCollection" ||
                            x.Name.LocalName == "ListSorting" ||
                            x.Name.LocalName == "ShowEntriesOfSubGroups" ||
                            x.Name.LocalName == "Custom")
                        .Remove();

                    // The pruned tree is written back into the caller's object, so CopyToDataModel
                    // below stores the XML without the removed elements; XDocument.ToString emits
                    // indented XML without the declaration.
                    sourceClientConfig.ConfigXml = xDoc.ToString();
                }
                catch (XmlException)
                {
                    throw new BLFaultExceptionInvalidArgument(@"Malformed XML");
                }

                // The entity is created only after the permission, name and XML checks have all
                // passed, and it is filled from the pruned source.
                IClientConfig c = scope.Repository.New<IClientConfig>();
                sourceClientConfig.CopyToDataModel(c);

                // The audit event is recorded before SaveAndFlush and refers to the entity as
                // filled by CopyToDataModel.
                _auditService.Success(dataContext, AuditEventBase.ClientConfigCreated, new AuditObjects(clientConfig: c));

                scope.Repository.SaveAndFlush(c);

                // The Id is read only after SaveAndFlush has run on the entity.
                return c.Id;
            }
        }

        /// <summary>
        /// Read a specific client configuration (based on the matching config rule for a given client)
        /// </summary>
        private ClientConfig DoReadClientConfig(BelriZoDataContext dataContext, Guid userId, string client)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // A caller needs no permission to read their own configuration; reading another
                // user's requires ClientConfigPermission. The comparison here uses
                // dataContext.ActiveUserId, not CurrentUser.Id.
                if (dataContext.ActiveUserId != userId && !currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to fetch other user's client configurations.");

                // The target user is looked up even when it is the caller, so an unknown userId
                // fails with ErrorMessageUserNotFound.
                IUser user = scope.Repository.SingleOrDefault<IUser>(userId);
                if (user == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageUserNotFound);

                // FirstMatchingConfig on the user chooses the configuration for the given client
                // string, and the entity is converted to a ClientConfig before the scope is
                // disposed.
                return ClientConfig.FromDataModel(user.FirstMatchingConfig(client));
            }
        }

        /// <summary>
        /// Get all the client configurations (to use with the client config wizard)
        /// </summary>
        public IList<ClientConfig> DoReadClientConfigs(BelriZoDataContext dataContext)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to read client configurations.");

                // ToList forces the conversion of every configuration while the scope is still
                // open.
                return scope.Repository.List<IClientConfig>().Select(ClientConfig.FromDataModel).ToList();
            }
        }

        /// <summary>
        /// Update a client configuration.
        /// </summary>
        private void DoUpdateClientConfig(BelriZoDataContext dataContext, ClientConfig sourceClientConfig)
        {
            using (DataScope scope = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to update client configurations."));

                // The update target must already exist; an unknown Id is rejected before the name
                // check runs.
                IClientConfig configExists = scope.Repository.SingleOrDefault<IClientConfig>(sourceClientConfig.Id);
                if (configExists == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageClientConfigNotFound);

                // Excluding the record's own Id lets a rename on the same record pass, for example
                // "Office" to "OFFICE". A clash with any other record's name, in any letter case,
                // is still rejected.
                bool duplicate = scope.Repository.Linq<IClientConfig>()
                    .Any(u => u.Id != sourceClientConfig.Id && u.Name.ToLowerInvariant() == sourceClientConfig.Name.ToLowerInvariant());

                if (duplicate)
                    throw new BLFaultExceptionInvalidArgument(String.Concat("A client configuration already exists with the name \"",
                                                                sourceClientConfig.Name, "\"."));

                // The audit carries the incoming name while configExists still holds the stored
                // values, because CopyToDataModel has not run yet, so the event sees both the old
                // and the new state.
                var auditData = new AuditData
                {
                    {"newName", sourceClientConfig.Name}
                };
                _auditService.Success(dataContext, AuditEventBase.ClientConfigUpdated,
                    new AuditObjects(auditData: auditData, clientConfig: configExists));

                // The DTO is copied onto the already tracked entity, and that same entity is then
                // saved.
                sourceClientConfig.CopyToDataModel(configExists);

                scope.Repository.SaveAndFlush(configExists);
            }
        }

        /// <summary>
        /// Delete a specific client configuration
        /// </summary>
        public void DoDeleteClientConfig(BelriZoDataContext dataContext, Guid clientConfigId)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to delete client configurations."));

                // An unknown Id is rejected before the in-use check.
                IClientConfig configExists = scope.Repository.SingleOrDefault<IClientConfig>(clientConfigId);
                if (configExists == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageClientConfigNotFound);

                // A configuration that any rule's ClientConfig references cannot be deleted; those
                // rules must point elsewhere or be removed first, so no rule is left referring to
                // a deleted configuration.
                bool inUse = scope.Repository.Linq<IConfigRule>()
                    .Any(cr => cr.ClientConfig != null && cr.ClientConfig.Id == clientConfigId);

                if (inUse)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageClientConfigInUse);

                // The audit is recorded while the entity still exists, just before DeleteAndFlush
                // removes it.
                _auditService.Success(dataContext, AuditEventBase.ClientConfigDeleted, new AuditObjects(clientConfig: configExists));

                scope.Repository.DeleteAndFlush(configExists);
            }
        }

        #endregion

        #region BusinessLayer Client Configuration Control rules methods

        /// <summary>
        /// Create a client configuration rule.
        /// </summary>
        private Guid DoCreateConfigRule(BelriZoDataContext dataContext, ConfigRule sourceConfigRule)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to create configuration rules."));

                // The new rule entity is created before validation; if any check below throws,
                // SaveAndFlush is never reached for it.
                IConfigRule configRule = scope.Repository.New<IConfigRule>();
                IClientConfig config;

                // This resolves the referenced client configuration and checks the expiry days.
                // ClientConfig is set from that lookup before CopyToDataModel copies the other
                // fields from the source.
                ValidateCredentialRule(scope, sourceConfigRule, out config);
                configRule.ClientConfig = config;
                sourceConfigRule.CopyToDataModel(scope, configRule);

                // If user
                if (sourceConfigRule.UserId != null)
                {
                    // Any non-null RoleId, including Guid.Empty, makes a user rule invalid, so a
                    // user rule must arrive with RoleId set to null.
                    if (sourceConfigRule.RoleId != null)
                        throw new BLFaultExceptionInvalidArgument("Can only select either a user or a role for a valid configuration rule.");

                    IUser user = scope.Repository.SingleOrDefault<IUser>(sourceConfigRule.UserId);
                    if (user == null)
                        throw new BLFaultExceptionInvalidArgument("Cannot find the user selected for this rule.");

                    // Each user may have at most one rule, and this query checks every stored
                    // rule.
                    bool userConfigured = scope.Repository.Linq<IConfigRule>().Any(cr => cr.User != null && cr.User.Id == sourceConfigRule.UserId);

                    if (userConfigured)
                        throw new BLFaultExceptionInvalidArgument("This user has already been assigned a configuration.");

                    configRule.SortOrder = null; // Clear the sort order because user config rules are separate

                    configRule.User = user;
                }
                // If role
                else if (sourceConfigRule.RoleId != null && sourceConfigRule.RoleId != Guid.Empty)
                {
                    // This branch runs only for a non-null, non-empty RoleId; a source with no
                    // UserId and a Guid.Empty RoleId falls through to the final error. Unlike user
                    // rules, role rules keep the SortOrder copied from the source.
                    IRole role = scope.Repository.SingleOrDefault<IRole>(sourceConfigRule.RoleId);
                    if (role == null)
                        throw new BLFaultExceptionInvalidArgument("Cannot find the role selected for this rule.");

                    // Each role may have at most one rule, checked the same way as for users.
                    bool roleConfigured = scope.Repository.Linq<IConfigRule>().Any(cr => cr.Role != null && cr.Role.Id == sourceConfigRule.RoleId);

                    if (roleConfigured)
                        throw new BLFaultExceptionInvalidArgument("This role has already been assigned a configuration.");

                    configRule.Role = role;
                }
                else
                    throw new BLFaultExceptionInvalidArgument(@"Cannot create a client configuration rule with no user or role");

                // The audit records whichever of the role and user was set, alongside the resolved
                // client configuration.
                _auditService.Success(dataContext, AuditEventBase.ConfigRuleCreated, new AuditObjects(clientConfig: configRule.ClientConfig,  role: configRule.Role, user:  configRule.User));

                scope.Repository.SaveAndFlush(configRule);

                return configRule.Id;
            }
        }

        /// <summary>
        /// Get a list of configuration rules which are for users.
        /// </summary>
        private IList<ConfigRule> DoReadConfigRulesForUsers(BelriZoDataContext dataContext)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to read configuration rules."));

                // Only rules with a user are returned here; role rules and the default rule are
                // read by the sibling methods.
                return
                    scope.Repository.Linq<IConfigRule>()
                        .Where(cr => cr.User != null)
                        .Select(ConfigRule.FromDataModel)
                        .ToList();
            }
        }


        /// <summary>
        /// Get a list of configuration rules which are for roles.
        /// </summary>
        private IList<ConfigRule> DoReadConfigRulesForRoles(BelriZoDataContext dataContext)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to read configuration rules."));

                // Only rules with a role are returned here, converted inside the scope by ToList.
                List<ConfigRule> data = scope.Repository.Linq<IConfigRule>()
                        .Where(cr => cr.Role != null)
                        .Select(ConfigRule.FromDataModel)
                        .ToList();

                return data;
            }
        }

        /// <summary>
        /// Get the rule that applies if there are no user or role specific rules.
        /// </summary>
        private ConfigRule DoReadDefaultConfigRule(BelriZoDataContext dataContext)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied(String.Concat("Access denied. \"", currentUser.UserName,
                        "\" does not have permission to read configuration rules."));

                //May throw if it hasn't been seeded
                IConfigRule defaultRule = scope.Repository.Linq<IConfigRule>().First(r => r.Role == null && r.User == null);
                // If several rules have neither a user nor a role, whichever one the query yields
                // first is returned.
                return ConfigRule.FromDataModel(defaultRule);
            }
        }
        
        /// <summary>
        /// Update a client configuration rule.
        /// </summary>
        private void DoUpdateConfigRule(BelriZoDataContext dataContext, ConfigRule sourceConfigRule)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to update configuration rules.");

                // An unknown rule Id is rejected before validation and before any change is made
                // to the entity.
                IConfigRule configRule = scope.Repository.SingleOrDefault<IConfigRule>(sourceConfigRule.Id);
                if (configRule == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageConfigRuleNotFound);

                IClientConfig config;
                // The validation is the same as for creation, and ClientConfig is replaced by the
                // lookup result before CopyToDataModel runs.
                ValidateCredentialRule(scope, sourceConfigRule, out config);

                configRule.ClientConfig = config;
                sourceConfigRule.CopyToDataModel(scope, configRule);

                // The condition reduces to User != null || Role == null. After the copy, user
                // rules and the default rule lose any SortOrder, and only role rules keep one.
                if (configRule.User != null || (configRule.User == null && configRule.Role == null))
                {
                    //Clear this in case we have swapped 
                    configRule.SortOrder = null;
                }

                _auditService.Success(dataContext, AuditEventBase.ConfigRuleUpdated, new AuditObjects(clientConfig: configRule.ClientConfig, role: configRule.Role, user: configRule.User));

                scope.Repository.SaveAndFlush(configRule);
            }
        }

        /// <summary>
        /// Delete a specific client configuration rule.
        /// </summary>
        private void DoDeleteConfigRule(BelriZoDataContext dataContext, Guid configRuleId)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to delete configuration rules.");

                // An unknown rule Id is rejected, and the IsDefaultConfig check below then blocks
                // deletion of the default rule.
                IConfigRule configRule = scope.Repository.SingleOrDefault<IConfigRule>(configRuleId);
                if (configRule == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageConfigRuleNotFound);

                //The default config cannot be deleted
                if(configRule.IsDefaultConfig)
                    throw new BLFaultException("Cannot delete default config");

                // The audit is taken before DeleteAndFlush, while the rule still holds its config,
                // role and user references.
                _auditService.Success(dataContext, AuditEventBase.ConfigRuleDeleted, new AuditObjects(clientConfig: configRule.ClientConfig, role: configRule.Role, user: configRule.User));
                scope.Repository.DeleteAndFlush(configRule);
            }
        }

        /// <summary>
        /// Get the DaysTillOfflineExpiry value for a user at the back end.
        /// This value is needed to confirm that the config has not expired
        /// locally at the front-end.
        /// </summary>
        private int DoGetDaysTillOfflineExpiryForUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (DataScope scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // Users may read their own value without permission; this check compares against
                // currentUser.Id.
                if (currentUser.Id != userId && !currentUser.HasPermission(new ClientConfigPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to read configuration rules.");

                IUser user = scope.Repository.SingleOrDefault<IUser>(userId);
                if (user == null)
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageUserNotFound);

                // FirstMatchingConfigRule picks the rule that applies to this user, and its
                // DaysTillOfflineExpiry is returned unchanged.
                var configRule = user.FirstMatchingConfigRule();
                return configRule.DaysTillOfflineExpiry;
            }
        }

        /// <summary>
        /// Function to validate a credential rule
        /// </summary>
        private void ValidateCredentialRule(DataScope scope, ConfigRule rule, out IClientConfig config)
        {
            // An out parameter must be assigned on every path; it stays null when the rule
            // references no client configuration.
            config = null;

            if (rule.ClientConfig != null)
            {
                // The configuration is looked up by the Id carried on the rule's ClientConfig.
                config = scope.Repository.SingleOrDefault<IClientConfig>(rule.ClientConfig.Id);
                // An empty Id is tolerated: if nothing is found for it, config stays null and no
                // error is raised. A non-empty Id with no match is rejected.
                if (rule.ClientConfig.Id != Guid.Empty && config == null)
                    throw new BLFaultExceptionInvalidArgument(
                        "Cannot find the client configuration selected for this rule.");
            }

            // Zero is accepted and only negative values fail; for example, 0 passes and -1 throws.
            if (rule.DaysTillExpiry < 0)
                throw new BLFaultExceptionInvalidArgument("Days till offline expiry cannot be less than 0");
        }


        #endregion

        #region BusinessLayer Data Access methods

        /// <summary>
        /// Read specific details for an audited event.
        /// </summary>
        private AuditResultDetails DoReadAuditDetails(BelriZoDataContext dataContext, Guid id)
        {
            using (DataScope dataScope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                // Reading audit details is gated by ViewLoggedEventsPermission, not
                // ClientConfigPermission.
                if (!currentUser.HasPermission(new ViewLoggedEventsPermission()))
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to fetch events.");

                IAuditEvent auditEvent = dataScope.Repository.SingleOrDefault<IAuditEvent>(id);
                if (auditEvent == null)
                    throw new BLFaultExceptionInvalidArgument("Event not found.");

                // The result combines the event's item data, the session IP address with null
                // replaced so the field is never null, and the audit data deserialized from the
                // stored JSON.
                return new AuditResultDetails
                {
                    ItemData = auditEvent.GetItemData(),
                    IpAddress = auditEvent.Session.IpAddress ?? "",
                    Data = AuditData.DeserializeJson(auditEvent.JsonString),
                };
            }
        }

        #endregion

    }
}
