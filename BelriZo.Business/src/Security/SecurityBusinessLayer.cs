/*
 * Manages access rows, each of which grants one permission set on a folder or entry to exactly one
 * user or one role. It also answers whether the current user may grant, delete, or block inherited
 * permissions. Public methods hand their work to a BusinessWrapper, and each private Do method
 * opens its own DataScope to reach the repository. Reading an object's rules first purges expired
 * rows, then climbs parent groups recursively until inheritance is blocked, and finally marks each
 * rule as deletable or not. Create, delete, and block operations each check the current user's
 * rights, record an audit success, send a notification, and then persist the change.
 */
using Pleasant;
using BeltaTor;
using BeltaTor.Model;

namespace BelriZo.Business.Security {
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using Data;
    using AccessVerification;
    using Notifications;
    using AccessRow = BelriZo.Business.AccessRow;
    using PermissionSet = BelriZo.Business.PermissionSet;

    public class SecurityBusinessLayer : ISecurityBusinessLayer {
        /// <summary>
        /// Compares a requested permission set with the user's current access on an object, for
        /// both ordinary grants and grants to oneself.
        /// </summary>
        private readonly IGrantAccessVerifier _grantAccessVerifier;
        /// <summary>
        /// Built here rather than injected; every public method except OfflineAccessAllowed routes
        /// its Do method through this wrapper with a flag of true.
        /// </summary>
        private readonly BusinessWrapper _businessWrapper;
        /// <summary>
        /// Used only for the SetBlockInheritance right, both when blocking and when reporting
        /// whether blocking is possible.
        /// </summary>
        private readonly AccessVerifier _accessVerifier;
        private readonly IBelriZoNotificationService _notificationService;
        /// <summary>
        /// Receives a Success event for every added, deleted, or expired row and for every
        /// inheritance change, always before the change is flushed.
        /// </summary>
        protected IAuditService Audit { get; private set; }
        private static readonly Pleasant.Logging.ILog _log = Pleasant.Logging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only the audit and notification services are tested for null here; the grant verifier is
        /// stored as given.
        /// </summary>
        public SecurityBusinessLayer(IGrantAccessVerifier grantAccessVerifier, IAuditService auditService, IBelriZoNotificationService notificationService) {
            if (auditService == null) throw new ArgumentNullException("auditService");
            if(notificationService == null) throw new ArgumentNullException("notificationService");
            _grantAccessVerifier = grantAccessVerifier;
            Audit = auditService;
            _notificationService = notificationService;
            _businessWrapper = new BusinessWrapper();
            _accessVerifier = new AccessVerifier();
        }

        public IList<CredentialObjectAccessRule> ReadAccessRowsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId) {
            return _businessWrapper.DoBusinessWork(() => DoReadAccessRowsByCredentialObject(dataContext, credentialObjectId), true);
        }

        /// <summary>
        /// Returns one rule per access row that uses the given permission set, across every object
        /// it is assigned to.
        /// </summary>
        public IEnumerable<PermissionSetAccessRule> ReadAccessRowsByPermissionSEt(BelriZoDataContext dataContext, Guid permissionSetId) {
            return _businessWrapper.DoBusinessWork(() => DoReadAccessRowsByPermissionSet(dataContext, permissionSetId), true);
        }

        public IList<PermissionSet> ReadGrantablePermissionSets(BelriZoDataContext dataContext, Guid credentialObjectId) {
            return _businessWrapper.DoBusinessWork(() => DoReadGrantablePermissionSets(dataContext, credentialObjectId), true);
        }

        public Guid CreateAccessRow(BelriZoDataContext dataContext, AccessRow sourceAccessRow, String usageComment = null) {
            return _businessWrapper.DoBusinessWork(() => DoCreateAccessRow(dataContext, sourceAccessRow, usageComment), true);
        }

        public void DeleteAccessRow(BelriZoDataContext dataContext, Guid accessRowId, String usageComment = null) {
            _businessWrapper.DoBusinessWork(() => DoDeleteAccessRow(dataContext, accessRowId, usageComment), true);
        }

        public void BlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId, Boolean reverse = false, bool addCurrentPermissions = false, String usageComment = null) {
            _businessWrapper.DoBusinessWork(() => DoBlockPermissionInheritance(dataContext, credentialObjectId, reverse, addCurrentPermissions, usageComment), true);
        }

        /// <summary>
        /// Deletes every row in the store whose expiry is at or before now, not just the rows of
        /// one object.
        /// </summary>
        public void CheckAndDeleteExpiredAccessRows(BelriZoDataContext dataContext) {
            _businessWrapper.DoBusinessWork(() => DoCheckAndDeleteForExpiredAccessRows(dataContext), true);
        }

        public bool CanBlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId) {
            return _businessWrapper.DoBusinessWork(() => DoCanBlockPermissionInheritance(dataContext, credentialObjectId), true);
        }

        public bool BlockPermissionInheritanceAllowed(BelriZoDataContext dataContext, Guid credentialObjectId) {
            return _businessWrapper.DoBusinessWork(() => DoBlockPermissionInheritanceAllowed(dataContext, credentialObjectId), true);
        }

        public bool CanReverseBlockInheritance(BelriZoDataContext dataContext, Guid credentialObjectId) {
            return _businessWrapper.DoBusinessWork(() => DoCanReverseBlockInheritance(dataContext, credentialObjectId), true);
        }

        /// <summary>
        /// Runs without the business wrapper, unlike the other public members.
        /// </summary>
        public bool OfflineAccessAllowed() {
            return DoOfflineAccessAllowed();
        }

        #region Internals

        /// <summary>
        /// Maps each row to a user rule or a role rule; when User is null, Role is read, so each
        /// row is expected to carry one of the two, as DoCreateAccessRow enforces.
        /// </summary>
        private IList<PermissionSetAccessRule> DoReadAccessRowsByPermissionSet(BelriZoDataContext dataContext, Guid permissionSetId) {
            using (var ds = new MelveTec.DataScope()) {
                var ps = ds.Repository.SingleOrDefault<IPermissionSet>(permissionSetId);
                if (ps == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested Permission Set.");

                return ps.AccessRows.Select(iar => new PermissionSetAccessRule() {
                    AccessRuleType = iar.User != null ? AccessRuleType.User : AccessRuleType.Role,
                    Name = iar.User != null ? iar.User.UserName : iar.Role.Name,
                    FullPath = iar.CredentialObject.FullPath
                }).ToList();
            }
        }

        /// <summary>
        /// Checks that the caller may see the object's permissions, then builds the full rule list,
        /// including inherited rules, through the internal reader.
        /// </summary>
        private IList<CredentialObjectAccessRule> DoReadAccessRowsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId) {
            using (var ds = new MelveTec.DataScope()) {
                var credobj = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credobj == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                IUser authenticatedUser = dataContext.CurrentUser;
                var cred = credobj as ICredential;
                var credGrp = credobj as ICredentialGroup;
                // For an entry or a group alike, the caller is refused when they have no grant
                // permission of any kind and also lack ViewSecurity on that object.
                if ((cred != null && !cred.UserAccess(authenticatedUser).HasAnyGrantPermission() && !cred.UserAccess(authenticatedUser).ViewSecurity) || (credGrp != null && !credGrp.UserAccess(authenticatedUser).HasAnyGrantPermission()) && !credGrp.UserAccess(authenticatedUser).ViewSecurity)
                    throw new BLFaultExceptionAccessDenied("Access denied. <" + authenticatedUser.UserName + "> does not have permission to see permissions for <" + credobj.Name + ">.");

                var credObjectDetail = new CredentialObject() {
                    Id = credobj.Id,
                    Name = credobj.Name
                };
             
            }

            // Called after the first scope has closed; the internal reader opens its own scope and
            // marks these top-level rules as not inherited.
            return DoReadAccessRowsByCredentialObjectInternal(dataContext, credentialObjectId, false);
        }

        /// <summary>
        /// Builds a new row from the request, validates every referenced id, checks the grant
        /// rules, audits, notifies, and then persists the row and returns its id.
        /// </summary>
        private Guid DoCreateAccessRow(BelriZoDataContext dataContext, AccessRow sourceAccessRow, String usageComment = null) {
            IAccessRow accessRow;
            ICredentialObject credObj;
            var notificationArgs = default(IBelriZoNotificationArgs);

            using (var ds = new MelveTec.DataScope()) {
                accessRow = ds.Repository.New<IAccessRow>();
                
                accessRow.AccessExpiry = sourceAccessRow.AccessExpiry;
                
                // Exactly one of RoleId and UserId must be set; for example, UserId=u with
                // RoleId=null passes, while both null or both set are rejected.
                if (sourceAccessRow.RoleId != null && sourceAccessRow.UserId != null)
                    throw new BLFaultExceptionInvalidArgument("An access row cannot have a role AND a user defined.");

                if (sourceAccessRow.RoleId == null && sourceAccessRow.UserId == null)
                    throw new BLFaultExceptionInvalidArgument("An access row must have a role OR a user defined.");

                if (sourceAccessRow.UserId != null) {
                    accessRow.User = ds.Repository.SingleOrDefault<IUser>(sourceAccessRow.UserId);
                    if (accessRow.User == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested user.");
                } else if (sourceAccessRow.RoleId != null) {
                    accessRow.Role = ds.Repository.SingleOrDefault<IRole>(sourceAccessRow.RoleId);
                    if(accessRow.Role == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested role.");
                }

                // The permission set is looked up before the target object, so an unknown
                // permission set is reported first when both ids are bad.
                accessRow.PermissionSet = ds.Repository.SingleOrDefault<IPermissionSet>(sourceAccessRow.PermissionSetId);
                if (accessRow.PermissionSet == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested access level.");
                
                credObj = ds.Repository.SingleOrDefault<ICredentialObject>(sourceAccessRow.CredentialObjectId);
                if (credObj == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                // The caller can only grant a set that the grant verifier accepts against the
                // caller's own access on this object.
                if (!CanBeGranted(dataContext, credObj.Id, accessRow.PermissionSet)) throw new BLFaultExceptionAccessDenied("Access denied. <" + dataContext.CurrentUser.UserName + "> does not have permission to grant access to <" + accessRow.PermissionSet.Name + ">.");

                // This stricter check applies only when the row names the current user directly;
                // rows for roles the caller belongs to go through the check above only.
                if (sourceAccessRow.UserId != null && sourceAccessRow.UserId == dataContext.CurrentUser.Id && !CanBeGrantedToSelf(dataContext, credObj.Id, accessRow.PermissionSet)) throw new BLFaultExceptionAccessDenied("Access denied.  You cannot grant yourself permissions that you do not already have."); 

                accessRow.CredentialObject = credObj;

                // The audit and the notification are issued before CreateAndFlush, so both have
                // already happened if the flush throws.
                Audit.Success(dataContext, AuditEventBase.AccessRowAdded, new AuditObjects(null, usageComment, null, null, credObj, null, accessRow.PermissionSet, null, accessRow.Role, null, accessRow.User, null, null, null, null) );

                notificationArgs = BelriZoNotificationArgs.Create(accessRow.CredentialObject, x => x.GrantPermissions, "Granted Permissions");
                _notificationService.Send(dataContext, notificationArgs, usageComment);

                ds.Repository.CreateAndFlush(accessRow);
                // The id is read after the flush, once the repository has persisted the row.
                return accessRow.Id;
            }
        }

        /// <summary>
        /// Returns the object's own rows, followed by the rows of each ancestor group that it
        /// inherits, each mapped to a CredentialObjectAccessRule with CanDelete filled in.
        /// </summary>
        internal IList<CredentialObjectAccessRule> DoReadAccessRowsByCredentialObjectInternal(BelriZoDataContext dataContext, Guid credentialObjectId, Boolean isInherited) {
            // Each recursive call repeats this store-wide purge, so one read of a nested entry
            // runs the purge once for every level it climbs.
            DoCheckAndDeleteForExpiredAccessRows(dataContext);
            using (var ds = new MelveTec.DataScope()) {
                var credential = ds.Repository.SingleOrDefault<ICredential>(credentialObjectId);
                // The id is tried as an entry and as a group; it must be one or the other, because
                // the group branch below is used whenever it is not an entry.
                var credentialGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjectId);
                var accessRows = credential != null ? credential.AccessRows : credentialGroup.AccessRows;

                var accessRowList = new List<CredentialObjectAccessRule>();
                foreach (var accessRow in accessRows) {
                    var credObjAccessRowRes = new CredentialObjectAccessRule();
                    // A row with neither a user nor a role keeps the default Id, Name, and rule
                    // type, and only the row-level fields below are set on it.
                    if (accessRow.User != null) {
                        credObjAccessRowRes.Id = accessRow.User.Id;
                        credObjAccessRowRes.Name = accessRow.User.UserName;
                        credObjAccessRowRes.UserDisplayName = accessRow.User.DisplayName;
                        credObjAccessRowRes.AccessRuleType = AccessRuleType.User;
                    } else if (accessRow.Role != null) {
                        credObjAccessRowRes.Id = accessRow.Role.Id;
                        credObjAccessRowRes.Name = accessRow.Role.Name;
                        credObjAccessRowRes.UserDisplayName = null;
                        credObjAccessRowRes.AccessRuleType = AccessRuleType.Role;
                    }
                    credObjAccessRowRes.AccessRowId = accessRow.Id;
                    credObjAccessRowRes.PermissionSetId = accessRow.PermissionSet.Id;
                    credObjAccessRowRes.PermissionSetValue = accessRow.PermissionSet;
                    credObjAccessRowRes.PermissionSetName = accessRow.PermissionSet.Name;
                    credObjAccessRowRes.AccessExpiry = accessRow.AccessExpiry;
                    // Rules from an ancestor carry that ancestor's id and path, not the id that
                    // the outer call started from.
                    credObjAccessRowRes.CredentialObjectId = credentialObjectId;
                    credObjAccessRowRes.CredentialObjectPath = credential != null ? credential.FullPath : credentialGroup.FullPath;
                    // For an entry, the parent is its CredentialGroup; for a group, it is Parent.
                    // CanDelete uses this flag to treat top-level objects specially.
                    credObjAccessRowRes.HasParent = (credential != null ? credential.CredentialGroup : credentialGroup.Parent) != null;
                    credObjAccessRowRes.IsInherited = isInherited;
                    credObjAccessRowRes.IsForCurrentUser = accessRow.User != null && accessRow.User.Id == dataContext.CurrentUser.Id;
                    // Role membership uses the user's effective roles, so a role the user holds
                    // indirectly also counts as belonging.
                    credObjAccessRowRes.UserBelongsToRole = accessRow.Role != null && dataContext.CurrentUser.GetEffectiveRoles<IRole>().Any(r => r == accessRow.Role);
                    accessRowList.Add(credObjAccessRowRes);
                }

                // Suppose entry E sits in group G, which sits in root R, and nothing is blocked.
                // The list then holds E's rows (not inherited), followed by G's and R's rows
                // (inherited). If G is blocked, R's rows are left out.
                var parentGroup = credential != null ? credential.CredentialGroup : credentialGroup.Parent;
                var isPermissionInheritanceBlocked = credential != null ? credential.PermissionInheritanceBlocked : credentialGroup.PermissionInheritanceBlocked;
                if (parentGroup != null && !isPermissionInheritanceBlocked) {
                    var inheritedAccessRows = DoReadAccessRowsByCredentialObjectInternal(dataContext, parentGroup.Id, true);
                    accessRowList.AddRange(inheritedAccessRows);
                }

                // Runs after the inherited rules are appended, so CanDelete can weigh an own rule
                // against rules inherited from ancestors; the outer call recomputes the values the
                // recursive calls already set.
                accessRowList.ForEach(ar => ar.CanDelete = CanDelete(dataContext, ar, accessRowList));

                return accessRowList;
            }
        }

        /// <summary>
        /// A rule is deletable only if it is direct and the caller could grant its permission set
        /// on its object. The caller's own user rule must also be covered by another rule that
        /// reaches them.
        /// </summary>
        private bool CanDelete(BelriZoDataContext dc, CredentialObjectAccessRule ar, List<CredentialObjectAccessRule> arList) {
            if (ar.IsInherited) return false; //cannot delete inherited acl
            var currentArCanBeGranted = CanBeGranted(dc, ar.CredentialObjectId, ar.PermissionSetValue); //can current acl be granted to user?
            // On an object with no parent, a grantable rule that reaches the caller, either
            // directly or through one of their roles, is never deletable.
            if (!ar.HasParent) {
                if (currentArCanBeGranted) {
                    if(ar.UserBelongsToRole || ar.IsForCurrentUser) return false; //it is not inherited & it is the only acl that can be granted to the user
                }
            }
            
            // Role rules, and user rules for other users, are decided only by grantability, even
            // when the role includes the caller, as long as the object has a parent.
            if (ar.AccessRuleType == AccessRuleType.Role || !ar.IsForCurrentUser) return currentArCanBeGranted; //role or user's acl. just decide based on if acl can be granted to the user
            
            //it is user's acl
            var otherArs = arList.Where(x => x.AccessRowId != ar.AccessRowId).Where(x => x.IsForCurrentUser || x.UserBelongsToRole).ToList();
            // Suppose the caller's own rule grants View and a role rule the caller holds grants
            // Full, which contains View. Then IsSubsetOf is true, and the own rule is deletable if
            // it is grantable. Without such a covering rule, it is not deletable.
            return otherArs.Any(x => {
                var currArPermSet = PermissionSet.FromDataModel(ar.PermissionSetValue);
                var otherArPermSet = PermissionSet.FromDataModel(x.PermissionSetValue);
                return currArPermSet.IsSubsetOf(otherArPermSet);
            }) && currentArCanBeGranted;
        }

        /// <summary>
        /// Deletes one row only if the rule built for it from its object's rule list is marked
        /// CanDelete, then audits, notifies, and flushes the deletion.
        /// </summary>
        private void DoDeleteAccessRow(BelriZoDataContext dataContext, Guid accessRowId, String usageComment = null) {
            using (var ds = new MelveTec.DataScope()) {
                var authenticatedUser = dataContext.CurrentUser;
                var accessRow = ds.Repository.SingleOrDefault<IAccessRow>(accessRowId);
                if (accessRow == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested access row.");

                // The list is built for the row's own object with isInherited false, so the target
                // row appears as a direct rule. This call also triggers the store-wide expiry
                // purge.
                var objectAccessRulesList = DoReadAccessRowsByCredentialObjectInternal(dataContext, accessRow.CredentialObject.Id, false);
                var deletingAccessRule = objectAccessRulesList.SingleOrDefault(z => z.AccessRowId == accessRowId);

                // A missing rule and a rule that may not be deleted produce the same error.
                if(deletingAccessRule == null || !deletingAccessRule.CanDelete)
                    throw new BLFaultExceptionInvalidArgument("Cannot delete access level.");

                var credObj = ds.Repository.SingleOrDefault<ICredentialObject>(accessRow.CredentialObject.Id);

                Audit.Success(dataContext, AuditEventBase.AccessRowDeleted, new AuditObjects(
                    null,
                    usageComment,
                    null,
                    null,
                    credObj,
                    null,
                    accessRow.PermissionSet,
                    null,
                    accessRow.Role,
                    null,
                    accessRow.User,
                    null,
                    null,
                    null,
                    null
                    ));

                var notificationArgs = BelriZoNotificationArgs.Create(credObj, x => x.GrantPermissions, "Removed Permissions");
                _notificationService.Send(dataContext, notificationArgs, usageComment);

                // The audit and the notification come before DeleteAndFlush, so both are issued
                // even if the delete then fails.
                ds.Repository.DeleteAndFlush(accessRow);
            }
        }

        /// <summary>
        /// Rechecks each candidate id inside one scope, skipping ids that are already gone, have no
        /// expiry, or have not yet expired, so a stale id list is tolerated.
        /// </summary>
        private void DeleteExpiredAccessRowsInternal(BelriZoDataContext dataContext, IEnumerable<Guid> accessRowIds) {
            using (var ds = new MelveTec.DataScope()) {
                foreach (var accessRowId in accessRowIds) {
                    var accessRow = ds.Repository.SingleOrDefault<IAccessRow>(accessRowId);

                    if (accessRow == null) continue;
                    if (!accessRow.AccessExpiry.HasValue) continue;
                    // An expiry equal to the current time counts as expired, which matches the <=
                    // used by the query that collects the ids.
                    if (accessRow.AccessExpiry > DateTimeOffset.Now) continue;
                    var credObj = ds.Repository.SingleOrDefault<ICredentialObject>(accessRow.CredentialObject.Id);

                    // Expired deletions are audited with a null usage comment, and the
                    // notification below is sent with a null comment too.
                    Audit.Success(dataContext, AuditEventBase.ExpiredAccessRowDeleted, new AuditObjects(null, null, null, null, credObj, null, accessRow.PermissionSet, null, accessRow.Role, null, accessRow.User, null, null, null, null));
                    
                    var notificationArgs = BelriZoNotificationArgs.Create(credObj, x => x.GrantPermissions, "Removed Expired Permissions");
                    _notificationService.Send(dataContext, notificationArgs, null);

                    // Uses Delete rather than DeleteAndFlush, unlike the user-initiated deletion.
                    ds.Repository.Delete(accessRow);
                }
            }
        }

        /// <summary>
        /// Collects the ids of expired rows in a single query, then passes them to the deleting
        /// loop, which reloads each row itself.
        /// </summary>
        private void DoCheckAndDeleteForExpiredAccessRows(BelriZoDataContext dataContext) {
            using (var ds = new MelveTec.DataScope()) {
                var accessRowIds =
                    ds.Repository.Linq<IAccessRow>()
                    .Where(ar => ar.AccessExpiry != null && ar.AccessExpiry.Value <= DateTimeOffset.Now)
                    .Select(ar => ar.Id)
                    .ToList();

                DeleteExpiredAccessRowsInternal(dataContext, accessRowIds);
            }
        }

        /// <summary>
        /// The public parameter reverse arrives here as unblock: true clears the block and false
        /// sets it. Copying of inherited rules happens only when blocking.
        /// </summary>
        private void DoBlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId, Boolean unblock, bool addCurrentPermissions = false, String usageComment = null) {
            using (var ds = new MelveTec.DataScope()) {
                var credentialObject = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credentialObject == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                var authenticatedUser = dataContext.CurrentUser;
                // Blocking and unblocking both require the SetBlockInheritance right on the
                // object, as judged by the access verifier.
                if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialObjectId, p => p.SetBlockInheritance)) throw new BLFaultExceptionAccessDenied("Access denied. <" + dataContext.CurrentUser.UserName + "> does not have permission to " + (unblock ? "unblock" : "block") + " inheritance for <" + credentialObject.Name + ">.");

                var auditEventType = unblock ? AuditEventBase.InheritanceUnblockSet : AuditEventBase.InheritanceBlockSet;
                // This audit is written before any rows are copied or the flag is changed, so it
                // already exists if a later step throws.
                Audit.Success(dataContext, auditEventType, new AuditObjects(null, usageComment, null, null, credentialObject));

                if (!unblock) {
                    if (addCurrentPermissions) {
                        var cred = ds.Repository.SingleOrDefault<ICredential>(credentialObjectId);
                        var credGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjectId);
                        var parentGroup = cred != null ? cred.CredentialGroup : credGroup.Parent;
                        // Reads every rule that reaches the parent, up to the nearest blocked
                        // ancestor, so all of those rules are copied onto this object.
                        var inheritedAccessRowsFeatures = parentGroup != null ? DoReadAccessRowsByCredentialObjectInternal(dataContext, parentGroup.Id, true) : new List<CredentialObjectAccessRule>();
                        // Each inherited rule becomes a direct row on this object. The rule's Id
                        // is the user or role id, chosen by its rule type, and the permission set
                        // and expiry are kept.
                        var everythingAsAccessRows = inheritedAccessRowsFeatures.Select(r => new AccessRow() {
                            AccessExpiry = r.AccessExpiry,
                            CredentialObjectId = credentialObjectId,
                            PermissionSetId = r.PermissionSetId,
                            RoleId = r.AccessRuleType == AccessRuleType.Role ? r.Id : (Guid?)null,
                            UserId = r.AccessRuleType == AccessRuleType.User ? r.Id : (Guid?)null
                        }); //map everything
                        // Each copy goes through DoCreateAccessRow, with its grant and self-grant
                        // checks, audit, and notification. The first copy that fails stops the
                        // block with that exception, before the flag is set.
                        foreach (var accessRow in everythingAsAccessRows)
                        {
                            try { DoCreateAccessRow(dataContext, accessRow, usageComment); }
                            catch (Exception) { throw; }
                        }
                        
                    }
                }

                // Unblocking only clears the flag; rows copied during an earlier block stay as
                // direct rows.
                credentialObject.PermissionInheritanceBlocked = !unblock;

                var notificationArgs = BelriZoNotificationArgs.Create(credentialObject, x => x.SetBlockInheritance, "Changed Block Inheritance Setting");
                _notificationService.Send(dataContext, notificationArgs, usageComment);

                ds.Repository.SaveAndFlush(credentialObject);
            }
        }
#endregion
#region Public Utilities
        /// <summary>
        /// Loads the object as an entry or a group, reads the caller's effective access on it, and
        /// lets the grant verifier decide whether permissionSet may be granted.
        /// </summary>
        private bool CanBeGranted(BelriZoDataContext dataContext, Guid credentialObjectId, IPermissionSet permissionSet) {
            using (var ds = new MelveTec.DataScope()) {
                var authenticatedUser = dataContext.CurrentUser;
                var cred = ds.Repository.SingleOrDefault<ICredential>(credentialObjectId);
                var credGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjectId);
                var currentPermissionSet = cred != null ? cred.UserAccess(authenticatedUser) : credGroup.UserAccess(authenticatedUser);
                return _grantAccessVerifier.CanBeGranted(permissionSet, currentPermissionSet);
            }
        }

        /// <summary>
        /// Same lookup as CanBeGranted, but it applies the verifier's rule for granting a
        /// permission set to oneself.
        /// </summary>
        public bool CanBeGrantedToSelf(BelriZoDataContext dataContext, Guid credentialObjectId, IPermissionSet permissionSet) {
            using (var ds = new MelveTec.DataScope()) {
                var authenticatedUser = dataContext.CurrentUser;
                var cred = ds.Repository.SingleOrDefault<ICredential>(credentialObjectId);
                var credGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjectId);
                var currentPermissionSet = cred != null ? cred.UserAccess(authenticatedUser) : credGroup.UserAccess(authenticatedUser);
                return _grantAccessVerifier.CanBeGrantedToSelf(permissionSet, currentPermissionSet);
            }
        }

        /// <summary>
        /// Loads every permission set and keeps those the caller may grant here. Each CanBeGranted
        /// call opens its own scope and reloads the object.
        /// </summary>
        internal IList<PermissionSet> DoReadGrantablePermissionSets(BelriZoDataContext dataContext, Guid credentialObjectId) {
            using (var ds = new MelveTec.DataScope()) {
                var credentialObject = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credentialObject == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                var fromDb = ds.Repository.Linq<IPermissionSet>().ToList();
                var filtered = fromDb.Where(p => CanBeGranted(dataContext, credentialObjectId, p)).ToList();
                return filtered.Select(PermissionSet.FromDataModel).ToList();
            }
        }

        /// <summary>
        /// Reports the same right that DoBlockPermissionInheritance requires; it does not consider
        /// whether the rules to be copied could be granted.
        /// </summary>
        private bool DoCanBlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId) {
            using (var ds = new MelveTec.DataScope()) {
                var credentialObject = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credentialObject == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                var authenticatedUser = dataContext.CurrentUser;
                return _accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialObjectId, p => p.SetBlockInheritance);
            }
        }

        /// <summary>
        /// Predicts whether blocking with copied permissions would pass. It applies the same grant
        /// and self-grant checks that DoCreateAccessRow would run on each copy, without creating
        /// anything.
        /// </summary>
        private bool DoBlockPermissionInheritanceAllowed(BelriZoDataContext dataContext, Guid credentialObjectId) {
            using (var ds = new MelveTec.DataScope()) {
                var credentialObject = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credentialObject == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                var authenticatedUser = dataContext.CurrentUser;
                if (!_accessVerifier.UserHasPermissionOnObject(authenticatedUser, credentialObjectId, p => p.SetBlockInheritance)) return false;

                IList<CredentialObjectAccessRule> inheritedAccessRowsFeatures;
                var cred = ds.Repository.SingleOrDefault<ICredential>(credentialObjectId);
                var credGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(credentialObjectId);
                var parentGroup = cred != null ? cred.CredentialGroup : credGroup.Parent;
                // An object without a parent has nothing to copy, so having the right alone is
                // enough.
                if (parentGroup == null) return true;
                inheritedAccessRowsFeatures = DoReadAccessRowsByCredentialObjectInternal(dataContext, parentGroup.Id, true);
                var everythingAsAccessRows = inheritedAccessRowsFeatures.Select(r => new AccessRow() {
                    AccessExpiry = r.AccessExpiry,
                    CredentialObjectId = credentialObjectId,
                    PermissionSetId = r.PermissionSetId,
                    RoleId = r.AccessRuleType == AccessRuleType.Role ? r.Id : (Guid?)null,
                    UserId = r.AccessRuleType == AccessRuleType.User ? r.Id : (Guid?)null
                }); //map everything

                foreach (var inheritedAccessRow in everythingAsAccessRows) {
                    // Each copied rule's permission set is reloaded by id so that the verifier
                    // receives the data-model set.
                    var inheritedAccessRowPermissionSet = ds.Repository.SingleOrDefault<IPermissionSet>(inheritedAccessRow.PermissionSetId);
                    if (!CanBeGranted(dataContext, credentialObject.Id, inheritedAccessRowPermissionSet)) return false;
                    if (inheritedAccessRow.UserId != null && inheritedAccessRow.UserId == dataContext.CurrentUser.Id && !CanBeGrantedToSelf(dataContext, credentialObject.Id, inheritedAccessRowPermissionSet)) return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Checks only the object's direct rows. It is true when a row whose permission set has
        /// SetBlockInheritance names the caller or one of their effective roles, and inherited
        /// rights do not count here.
        /// </summary>
        private bool DoCanReverseBlockInheritance(BelriZoDataContext dataContext, Guid credentialObjectId) {
            using (var ds = new MelveTec.DataScope()) {
                var credentialObject = ds.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                if (credentialObject == null) throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");

                var authenticatedUser = dataContext.CurrentUser;
                var directlyMatchingPermissionOnObj = credentialObject.AccessRows.Where(ar => ar.PermissionSet.SetBlockInheritance); 
                var userRoleIds = authenticatedUser.GetEffectiveRoles<IRole>().Select(r => r.Id);

                bool result = directlyMatchingPermissionOnObj.Any(
                    a => (a.User != null && a.User.Id == authenticatedUser.Id) || (a.Role != null && userRoleIds.Contains(a.Role.Id)));
                return result;
            }
        }

        /// <summary>
        /// True when any permission set in the store has ViewOffline or GrantViewOffline; the
        /// caller's own assignments are not checked.
        /// </summary>
        private bool DoOfflineAccessAllowed() {
            using (var ds = new MelveTec.DataScope()) {
                var result = ds.Repository.Linq<IPermissionSet>().Any(ps => ps.ViewOffline || ps.GrantViewOffline);
                return result;
            }
        }
#endregion
    }
}
