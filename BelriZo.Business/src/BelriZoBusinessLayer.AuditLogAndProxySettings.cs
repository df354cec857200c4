/*
 * Reads, exports and updates audit events, the logging settings of audit event types, the single
 * syslog configuration row, and the proxy placeholder settings of credential groups and
 * credentials. The methods that touch storage each open their own DataScope, query or load
 * entities through ds.Repository, and persist changes with SaveAndFlush. The audit-reading and
 * log-settings methods reject callers who lack a named permission. The proxy update methods check
 * a per-object right through _accessVerifier and record a denied audit before refusing. Each
 * update writes a success audit through _auditService before the new values are assigned. The
 * proxy updates also send a notification through _notificationService.
 */
namespace BelriZo.Business
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web.Configuration;
    using System.Web.Hosting;
    using Pleasant;
    using Pleasant.Activation;
    using Pleasant.Authorization;
    using MelveTec;
    using MelveTec.Linq;
    using Pleasant.Extensions;
    using BeltaTor;

    using SyslogNet.Client;
    using SyslogNet.Client.Serialization;
    using BelriZo.Business.AccessVerification;
    using BelriZo.Business.Data;
    using BelriZo.Business.Notifications;

    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        #region Private Methods

        /// <summary>
        /// Returns every stored audit event mapped to its display form, with no filtering or
        /// ordering applied here. The caller must hold ViewLoggedEventsPermission.
        /// </summary>
        private IList<AuditResultDisplay> DoReadAuditDisplay(BelriZoDataContext dataContext)
        {
            using (var ds =new DataScope())
            {

                IUser user = dataContext.CurrentUser;

                // The permission check runs before any repository query, so a refused caller
                // causes no data access and gets an access-denied fault naming their user name.
                if (!user.HasPermission(new ViewLoggedEventsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName + "\" does not have permission to fetch events.");
                }

                // ToList runs inside the using block, so the query finishes while the DataScope is
                // still open rather than being deferred past its disposal.
                var events = ds.Repository.Linq<IAuditEvent>().Select(AuditResultDisplay.FromDataModel).ToList();

                return events;
                
                
            }
        }

        /// <summary>
        /// Builds the CSV export as one string per audit event, produced by AuditData.ToCsvLine. It
        /// uses the same permission rule as the display read. No header line is added here.
        /// </summary>
        private IList<string> DoReadAuditEventsForCsvExport(BelriZoDataContext dataContext)
        {
            using (var ds = new DataScope())
            {
                IUser user = dataContext.CurrentUser;
                if (!user.HasPermission(new ViewLoggedEventsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to fetch events.");
                }

                // Each event is converted on its own. There is no OrderBy, so the line order is
                // whatever the repository returns.
                var objects = ds.Repository.Linq<IAuditEvent>().Select(AuditData.ToCsvLine).ToList();
                return objects;
            }
        }

        /// <summary>
        /// Builds the JSON export as a list holding one JSON string per event from
        /// AuditData.ToJsonLine, not as a single combined document. It has the same permission rule
        /// as the other audit reads.
        /// </summary>
        private IList<string> DoReadAuditEventsForJsonExport(BelriZoDataContext dataContext)
        {
            using (var ds = new DataScope())
            {

                IUser user = dataContext.CurrentUser;
                if (!user.HasPermission(new ViewLoggedEventsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to fetch events.");
                }
                
                var objects = ds.Repository.Linq<IAuditEvent>().Select(AuditData.ToJsonLine).ToList();
                return objects;
            }
        }

        /// <summary>
        /// Lists the event types that an administrator may switch on or off, meaning those whose
        /// Identifier is absent from AuditEventTypeCatalog.ImmutableEventTypeDictionary. It
        /// requires EditLogSettingsPermission. Together with DoReadFixedEventsForSettings it splits
        /// every assigned event type into exactly one of two lists.
        /// </summary>
        private IList<LogSettingsAssignableEvent> DoReadAssignableEventsForSettings(BelriZoDataContext dataContext)
        {
            using (var ds = new DataScope())
            {               

                IUser user = dataContext.CurrentUser;
                if (!user.HasPermission(new EditLogSettingsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to fetch event types.");
                }

                // The first ToList loads all event types into memory, so the dictionary lookup in
                // Where runs as ordinary C# and not through the query provider.
                var events = ds.Repository.Linq<IAssignedAuditEventType>().ToList()
                    .Where(m => !AuditEventTypeCatalog.ImmutableEventTypeDictionary.ContainsKey(m.Identifier))
                    .Select(LogSettingsAssignableEvent.FromModel).ToList();

                return events;
            }
        }

        /// <summary>
        /// Returns the complement of DoReadAssignableEventsForSettings: the event types whose
        /// Identifier is a key in the immutable catalog, mapped to LogSettingsFixedEvent.
        /// </summary>
        private IList<LogSettingsFixedEvent> DoReadFixedEventsForSettings(BelriZoDataContext dataContext)
        {
            using (var ds = new DataScope())
            {

                IUser user = dataContext.CurrentUser;
                if (!user.HasPermission(new EditLogSettingsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to fetch event types.");
                }

                // This filter is the same as the assignable one with the condition inverted. A
                // type whose identifier is in the catalog therefore appears only here.
                var events = ds.Repository.Linq<IAssignedAuditEventType>().ToList()
                    .Where(m => AuditEventTypeCatalog.ImmutableEventTypeDictionary.ContainsKey(m.Identifier))
                    .Select(LogSettingsFixedEvent.FromModel)
                    .ToList();

                return events;
            }
        }

        /// <summary>
        /// Sets the Enabled flag of one assigned event type, found by id. It requires
        /// EditLogSettingsPermission and throws an invalid-argument fault when no type has that id.
        /// </summary>
        private void DoUpdateAssignableEventForSettings(BelriZoDataContext dataContext, Guid id, bool newEnabled)
        {
            using (var ds = new DataScope())
            {
                IUser user = dataContext.CurrentUser;
                if (!user.HasPermission(new EditLogSettingsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to update event types.");
                }

                var eventType =
                    ds.Repository.SingleOrDefault<IAssignedAuditEventType>(id);

                if (eventType == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageAuditEventTypeNotFound);
                }

                // The success audit is written before Enabled is assigned and saved. It records
                // the requested value and the event type's name.
                var aud = new AuditData();
                // bool.ToString yields "True" or "False". ToLower turns these into "true" and
                // "false" in the audit data.
                aud.Add("newEnabled", newEnabled.ToString().ToLower());
                aud.Add("event", eventType.Name);
                _auditService.Success(dataContext, AuditEventBase.LoggingSettingsChanged, new AuditObjects(auditData: aud));

                eventType.Enabled = newEnabled;

                ds.Repository.SaveAndFlush(eventType);
            }

        }

        /// <summary>
        /// Updates the single syslog configuration row and writes up to two audit events: one for
        /// the connection settings and one for the enabled flag. It returns true on every path that
        /// does not throw.
        /// </summary>
        private bool DoChangeSysLogConfiguration(BelriZoDataContext dataContext, string host, short port, Facility facility, bool isEnabled)
        {
            using (var ds = new DataScope())
            {

                // The configuration is read as a single row with no id.
                var dataModel = ds.Repository.SingleOrDefault<ISysLog>();

                // A change to any one of host, port or facility produces one audit entry holding
                // old and new values for all three. For example, changing only the host from a to
                // b still logs oldPort=514 and newPort=514 when the port stays 514.
                if (host != dataModel.Host || port != dataModel.Port || facility != dataModel.Facility)
                {
                    // Each old value is added to the audit data before its field is overwritten.
                    // Moving an assignment above its matching Add would record the new value as
                    // the old one.
                    var aud = new AuditData();
                    aud.Add("oldHost", dataModel.Host);
                    aud.Add("newHost", host);
                    dataModel.Host = host;
                    aud.Add("oldPort", dataModel.Port.ToString());
                    aud.Add("newPort", port.ToString());
                    dataModel.Port = port;
                    aud.Add("oldFacility", dataModel.Facility.ToString());
                    aud.Add("newFacility", facility.ToString());
                    dataModel.Facility = facility;

                    _auditService.Success(dataContext, AuditEventBase.SysLogSettingsChanged, new AuditObjects(auditData: aud));
                }

                // Turning the flag on and turning it off are both logged as the SysLogEnabled
                // event. They differ only in the newEnabled value.
                if (isEnabled != dataModel.IsEnabled)
                {
                   dataModel.IsEnabled = isEnabled;

                    _auditService.Success(dataContext, AuditEventBase.SysLogEnabled, new AuditObjects(auditData: new AuditData { { "newEnabled", isEnabled.ToString().ToLower() } }));
                }

                // The row is saved even when neither block changed anything.
                ds.Repository.SaveAndFlush(dataModel);

            }

            return  true;
        }

        /// <summary>
        /// Maps the stored syslog row through SysLogConfiguration.FromDataModel. No permission
        /// check is made here.
        /// </summary>
        private SysLogConfiguration DoReadSysLogConfiguration(BelriZoDataContext dataContext)
        {
            using (var ds = new DataScope())
            {
                var sysLog = ds.Repository.SingleOrDefault<ISysLog>();
                var returnValue = SysLogConfiguration.FromDataModel(sysLog);
                return returnValue;
            }
        }

        /// <summary>
        /// Has a permission set been assigned to at least one mapping.
        /// </summary>
        private bool DoGetPermissionSetInUse(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            // A permission set counts as in use if any access row references it, or if it is the
            // global default private-folder permission.
            using (var ds = new DataScope())
            {
                // The default private-folder permission id is read through GlobalSettings, which
                // is built from this business layer instance.
                GlobalSettings settings = new GlobalSettings(this);
                Guid guid = settings.DefaultPrivateFolderPermission;

                // Any stops at the first matching access row, so no rows need to be loaded to
                // answer.
                bool isUsed = ds.Repository.Linq<IAccessRow>()
                    .Any(ar => ar.PermissionSet.Id == permissionSetId);

                // For example, a set that no access row references but that equals the default
                // private-folder permission still returns true.
                return isUsed || guid == permissionSetId;
            }
        }
        
        /// <summary>
        /// Stores or clears the proxy placeholder username and password of a credential group. A
        /// null stored value means the group inherits that value, and the read method reports this
        /// as the Inherit flags.
        /// </summary>
        private void DoUpdateCredentialGroupProxySettings(BelriZoDataContext dataContext, CredentialGroupProxySettings credentialGroupProxySettings
            , string usageComment = null)
        {
            using (var ds = new DataScope())
            {
                var group =
                    ds.Repository.SingleOrDefault<ICredentialGroup>(credentialGroupProxySettings.CredentialGroupId);

                if (group == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Could not find folder");
                }

                // A value made only of whitespace counts as missing, and setting either inherit
                // flag is refused, so the root must always carry an explicit name and password.
                if (group.IsRoot)
                {
                    // The root folder cannot inherit proxy settings


                    if (string.IsNullOrWhiteSpace(credentialGroupProxySettings.Password) 
                        || string.IsNullOrWhiteSpace(credentialGroupProxySettings.Name)
                        || credentialGroupProxySettings.InheritName
                        || credentialGroupProxySettings.InheritPassword)
                        
                    {
                        throw new BLFaultExceptionInvalidArgument("The root folder cannot inherit permissions");
                    }
                }

                // Validation of the root comes before the permission check. A malformed root
                // request therefore fails with an invalid-argument fault even for a user who lacks
                // ModifyProxySettings. A refused user gets a Denied audit before the fault is
                // thrown.
                if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, group.Id, p=> p.ModifyProxySettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.CredentialGroupUpdated,
                        new AuditObjects(credentialObject: group, usageComment: usageComment));

                    throw new BLFaultExceptionAccessDenied("You cannot edit proxy settings for that folder");
                }

                // A blank name or a set InheritName both give null, which is stored as "inherit".
                // For example, Name "  " with InheritName false becomes null.
                var editName = string.IsNullOrWhiteSpace(credentialGroupProxySettings.Name)
                    || credentialGroupProxySettings.InheritName
                    ? null :
                    credentialGroupProxySettings.Name;

                var editPassword =
                    string.IsNullOrWhiteSpace(credentialGroupProxySettings.Password)
                    || credentialGroupProxySettings.InheritPassword
                    ? null :
                    credentialGroupProxySettings.Password;
                
                // The comparison is ordinal string equality. When both the stored value and the
                // requested value are null, nothing counts as changed.
                bool isNameChanged = editName != group.ProxyPlaceholderUsername;
                bool isPasswordChanged = editPassword != group.ProxyPlaceholderPassword;

                // Only changed fields are added to the audit data, but the success audit is
                // written even when nothing changed.
                var aud = new AuditData();
                if (isNameChanged)
                {
                    aud.Add("oldProxyUsername", group.ProxyPlaceholderUsername);
                    aud.Add("newProxyUsername", editName);
                }
                if (isPasswordChanged)
                {
                    aud.Add("oldProxyPassword", group.ProxyPlaceholderPassword);
                    aud.Add("newProxyPassword", editPassword);
                }

                _auditService.Success(dataContext, AuditEventBase.CredentialGroupUpdated,
                        new AuditObjects(credentialObject: group, auditData: aud, usageComment: usageComment));

                group.ProxyPlaceholderUsername = editName;
                group.ProxyPlaceholderPassword = editPassword;

                // The notification is sent after the new values are set on the entity and before
                // SaveAndFlush.
                var arg = Notifications.BelriZoNotificationArgs.Create(group,
                    x => x.ModifyProxySettings, "Updated proxy settings", null);
                _notificationService.Send(dataContext, arg, usageComment);

                ds.Repository.SaveAndFlush(group);
            }
        }

        /// <summary>
        /// Returns the group's placeholder values and its parent's values, plus inherit flags, edit
        /// rights and whether the group is the root. It throws an invalid-argument fault when the
        /// id is unknown.
        /// </summary>
        private CredentialGroupProxySettings DoReadCredentialGroupProxySettings(BelriZoDataContext dataContext, Guid id)
        {
            using (var ds = new DataScope())
            {

                var group = ds.Repository.SingleOrDefault<ICredentialGroup>(id);

                if (group == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                }

                // Name and Password come from ReadCredentialGroupPlaceholder. The inherit flags
                // below come from whether the group's own stored fields are null.
                var placeholder = ReadCredentialGroupPlaceholder(id);

                // Get parent
                bool isRoot = group.Parent == null;

                // The root has no parent, so its parent values are empty strings rather than null.
                var parentPlaceholder = isRoot ? new Placeholder("", "") : ReadCredentialGroupPlaceholder(group.Parent.Id);
                
                // CanEdit only reports the ModifyProxySettings right. This read does not refuse
                // users who lack it.
                var returnValue = new CredentialGroupProxySettings
                {
                    CredentialGroupId = id,
                    CredentialGroupTitle = group.Name,
                    CanEdit = _accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, id, p => p.ModifyProxySettings),
                    InheritName = group.ProxyPlaceholderUsername == null,
                    InheritPassword = group.ProxyPlaceholderPassword == null,

                    Name = placeholder.Username,
                    Password = placeholder.Password,

                    ParentName = parentPlaceholder.Username,
                    ParentPassword = parentPlaceholder.Password,
                    IsRoot = isRoot,
                }; 

                return returnValue;
            }
        }

        /// <summary>
        /// Replaces a credential's proxy placeholders, unique identifier, and post and redirect URL
        /// lists. It audits every difference, saves, then notifies. The CredentialUrls it returns
        /// hold the URL lists from before the update.
        /// </summary>
        private CredentialUrls DoUpdateCredentialProxySettings(BelriZoDataContext dataContext, CredentialProxySettings credentialProxySettings,
            string usageComment = null)
        {
            using (var ds = new DataScope())
            {
                var dm = ds.Repository.SingleOrDefault<ICredential>(credentialProxySettings.CredentialId);

                if (dm == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }
                
                // A refused user gets a Denied audit for CredentialUpdated before the
                // access-denied fault is thrown.
                if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, dm.Id, p => p.ModifyProxySettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.CredentialUpdated,
                        new AuditObjects(credentialObject: dm, usageComment: usageComment));


                    throw new BLFaultExceptionAccessDenied("You cannot edit proxy settings for that entry");
                }

                var editName =
                    string.IsNullOrWhiteSpace(credentialProxySettings.Name)
                    || credentialProxySettings.InheritName
                    ? null :
                    credentialProxySettings.Name;


                var editPassword =
                    string.IsNullOrWhiteSpace(credentialProxySettings.Secret)
                    || credentialProxySettings.InheritSecret
                    ? null :
                    credentialProxySettings.Secret;

                // The unique identifier has no inherit flag. Only a blank value maps it to null.
                var editUniqueIdentifier =
                    String.IsNullOrWhiteSpace(credentialProxySettings.UniqueIdentifier)
                    ? null :
                    credentialProxySettings.UniqueIdentifier;


                bool isNameChanged = editName != dm.ProxyPlaceholderUsername;
                bool isPasswordChanged = editPassword != dm.ProxyPlaceholderPassword;
                bool isUniqueIdChanged = editUniqueIdentifier != dm.UniqueIdentifier;

                // Snapshots of the current URLs are taken before the lists are cleared. They feed
                // both the audit diff and the returned CredentialUrls.
                var originalPostUrlList = dm.ProxyPostUrls.Select(x => x.Url).ToList();
                var originalRedirectUrlList = dm.ProxyRedirectUrls.Select(x => x.Url).ToList();


                var aud = new AuditData();
                if (isNameChanged)
                {
                    aud.Add("oldProxyUsername", dm.ProxyPlaceholderUsername);
                    aud.Add("newProxyUsername", editName);
                }
                if (isPasswordChanged)
                {
                    aud.Add("oldProxyPassword", dm.ProxyPlaceholderPassword);
                    aud.Add("newProxyPassword", editPassword); 
                }
                if (isUniqueIdChanged)
                {
                    aud.Add("oldUniqueId", dm.UniqueIdentifier);
                    aud.Add("newUniqueId", editUniqueIdentifier);
                }

                // The URL diffs are appended to the same audit data as the field changes, so one
                // CredentialUpdated audit covers the whole edit.
                LogListChanges(originalPostUrlList, credentialProxySettings.PostUrls, "post", aud);
                LogListChanges(originalRedirectUrlList, credentialProxySettings.RedirectEarlyUrls, "redirect", aud);

                _auditService.Success(dataContext, AuditEventBase.CredentialUpdated,
                    new AuditObjects(credentialObject: dm, auditData: aud, usageComment: usageComment));

                dm.ProxyPlaceholderUsername = editName;
                dm.ProxyPlaceholderPassword = editPassword;
                dm.UniqueIdentifier = editUniqueIdentifier;

                // Both URL lists are replaced wholesale: they are cleared, then refilled from the
                // request in request order.
                dm.ProxyPostUrls.Clear();
                dm.ProxyRedirectUrls.Clear();

                dm.ProxyPostUrls.AddRange(credentialProxySettings.PostUrls.Select(x => new ProxyPostUrl {Url = x}));

                dm.ProxyRedirectUrls.AddRange(credentialProxySettings.RedirectEarlyUrls.Select(x => new ProxyRedirectUrl { Url = x }));

                // The returned object carries the original URL lists, not the lists from the
                // request.
                var urlDisplay = new CredentialUrls();
                urlDisplay.PostUrls = originalPostUrlList;
                urlDisplay.RedirectUrls = originalRedirectUrlList;

                // In this method the entity is saved before the notification is sent.
                ds.Repository.SaveAndFlush(dm);

                var arg = Notifications.BelriZoNotificationArgs.Create(dm, x => x.ModifyProxySettings,
                    "Updated proxy settings", null);
                _notificationService.Send(dataContext, arg, usageComment);

                return urlDisplay;
            }
        }

        /// <summary>
        /// Adds set differences between two URL lists to the audit data. Except uses set semantics,
        /// so duplicates collapse. For example, original [a, b] and new [b, c] add addedPostUrls
        /// "c" and removedPostUrls "a" when fieldType is "post".
        /// </summary>
        private void LogListChanges(List<string> originalList, List<string> newList, string fieldType, AuditData aud)
        {
            var added = newList.Except(originalList).ToList();

            var removed = originalList.Except(newList).ToList();

            // Any fieldType other than "post" is labelled RedirectUrls.
            var genericText = fieldType == "post" ? "PostUrls" : "RedirectUrls";

            if (added.Any())
            {
                // Several URLs are joined with single spaces into one audit value.
                var combined = String.Join(" ", added);
                aud.Add("added" + genericText, combined);
            }

            if (removed.Any())
            {
                var combinedremoved = String.Join(" ", removed);
                aud.Add("removed" + genericText, combinedremoved);
            }
        }

        /// <summary>
        /// Returns a credential's own proxy placeholders, those of its containing group as the
        /// parent values, its inherit flags, its URL lists, its unique identifier, and whether the
        /// current user may edit them.
        /// </summary>
        private CredentialProxySettings DoReadCredentialProxySettings(BelriZoDataContext dataContext, Guid credentialId)
        {
            using (var ds = new DataScope())
            {
                var credential = ds.Repository.SingleOrDefault<ICredential>(credentialId);

                var objPlaceholders = ReadCredentialPlaceholder(credentialId);
                // The parent values come from the credential's own CredentialGroup, found through
                // ReadCredentialGroupPlaceholder.
                var groupPlaceholders = ReadCredentialGroupPlaceholder(credential.CredentialGroup.Id);

                // As for groups, an inherit flag is true exactly when the credential's own stored
                // placeholder is null.
                var returnValue = new CredentialProxySettings
                {
                    CredentialId = credential.Id,
                    CredentialTitle = credential.Name,
                    CanEdit =
                        _accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credentialId,
                            p => p.ModifyProxySettings),
                    Name = objPlaceholders.Username,
                    Secret = objPlaceholders.Password,

                    ParentName = groupPlaceholders.Username,
                    ParentSecret = groupPlaceholders.Password,

                    InheritName = credential.ProxyPlaceholderUsername == null,
                    InheritSecret = credential.ProxyPlaceholderPassword == null,

                    PostUrls = credential.ProxyPostUrls.Select(x => x.Url).ToList(),
                    RedirectEarlyUrls = credential.ProxyRedirectUrls.Select(x => x.Url).ToList(),
                    
                    UniqueIdentifier = credential.UniqueIdentifier
                };
                return returnValue;
            }
        }
        #endregion
    }
}
