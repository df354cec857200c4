/*
 * Decides whether one permission set may be handed out by a holder of another set, and carries a
 * path-and-name record for access rules. CanBeGranted checks flag by flag. Every action the set
 * allows must be backed by the grantor's matching Grant flag, every Grant flag in the set must be
 * held by the grantor, and any set containing Grant flags also needs the grantor's
 * GrantPermissions. CanBeGrantedToSelf runs CanBeGranted first and then also requires the grantor
 * to hold each action itself.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business.Security
{
    /// <summary>
    /// Record naming an access rule by full path and name, together with its rule type.
    /// </summary>
    public class PermissionSetAccessRule
    {
        public string FullPath { get; set; }
        public string Name { get; set; }
        public AccessRuleType AccessRuleType { get; set; }
    }

    public class GrantAccessVerifier : IGrantAccessVerifier
    {
        /// <summary>
        /// permissionSet is the set being handed out and grantPermissions is what the grantor
        /// holds; both must be non-null. The method returns false at the first unmet requirement
        /// and returns true only when every check passes.
        /// </summary>
        public bool CanBeGranted(IPermissionSet permissionSet, IPermissionSet grantPermissions)
        {
            // Action flags: holding an action in the set requires the grantor's Grant flag for
            // that action, not the action itself. A grantor with GrantViewFolders but without
            // ViewFolders passes this check for ViewFolders.
            if (permissionSet.AddEntries && !grantPermissions.GrantAddEntries) return false;
            if (permissionSet.AddFolders && !grantPermissions.GrantAddFolders) return false;
            if (permissionSet.DeleteEntries && !grantPermissions.GrantDeleteEntries) return false;
            if (permissionSet.DeleteFolders && !grantPermissions.GrantDeleteFolders) return false;
            if (permissionSet.ModifyEntries && !grantPermissions.GrantModifyEntries) return false;
            if (permissionSet.ModifyProxySettings && !grantPermissions.GrantModifyProxySettings) return false;
            if (permissionSet.ModifyFolderNames && !grantPermissions.GrantModifyFolderNames) return false;
            if (permissionSet.MoveEntries && !grantPermissions.GrantMoveEntries) return false;
            if (permissionSet.MoveFolders && !grantPermissions.GrantMoveFolders) return false;
            if (permissionSet.ViewEntryNames && !grantPermissions.GrantViewEntryNames) return false;
            if (permissionSet.ViewFolders && !grantPermissions.GrantViewFolders) return false;
            if (permissionSet.ViewEntryContents && !grantPermissions.GrantViewEntryContents) return false;
            if (permissionSet.ViewEntryPassword && !grantPermissions.GrantViewEntryPassword) return false;
            if (permissionSet.ViewEntryHistory && !grantPermissions.GrantViewEntryHistory) return false;
            if (permissionSet.UseViaProxy && !grantPermissions.GrantUseViaProxy) return false;
            if (permissionSet.ViewRecordedSessions && !grantPermissions.GrantViewRecordedSessions) return false;
            if (permissionSet.SetBlockInheritance && !grantPermissions.GrantSetBlockInheritance) return false;
            if (permissionSet.ViewOffline && !grantPermissions.GrantViewOffline) return false;
            if (permissionSet.ViewSecurity && !grantPermissions.GrantViewSecurity) return false;
            if (permissionSet.ModifyNotificationSettings && !grantPermissions.GrantModifyNotificationSettings) return false;
            if (permissionSet.ModifyCommentSettings && !grantPermissions.GrantModifyCommentSettings) return false;
            if (permissionSet.ModifyPasswordAutoChangeSettings && !grantPermissions.GrantModifyPasswordAutoChangeSettings) return false;
            if (permissionSet.ViewRecordedSessions && !grantPermissions.GrantViewRecordedSessions) return false;

            // Grant flags: a set may carry a Grant flag only if the grantor holds the same Grant
            // flag, so no one can pass on more grant rights than they have.
            if (permissionSet.GrantAddEntries && !grantPermissions.GrantAddEntries) return false;
            if (permissionSet.GrantAddFolders && !grantPermissions.GrantAddFolders) return false;
            if (permissionSet.GrantDeleteEntries && !grantPermissions.GrantDeleteEntries) return false;
            if (permissionSet.GrantDeleteFolders && !grantPermissions.GrantDeleteFolders) return false;
            if (permissionSet.GrantModifyEntries && !grantPermissions.GrantModifyEntries) return false;
            if (permissionSet.GrantModifyProxySettings && !grantPermissions.GrantModifyProxySettings) return false;
            if (permissionSet.GrantModifyFolderNames && !grantPermissions.GrantModifyFolderNames) return false;
            if (permissionSet.GrantMoveEntries && !grantPermissions.GrantMoveEntries) return false;
            if (permissionSet.GrantMoveFolders && !grantPermissions.GrantMoveFolders) return false;
            if (permissionSet.GrantViewEntryNames && !grantPermissions.GrantViewEntryNames) return false;
            if (permissionSet.GrantViewFolders && !grantPermissions.GrantViewFolders) return false;
            if (permissionSet.GrantViewEntryContents && !grantPermissions.GrantViewEntryContents) return false;
            if (permissionSet.GrantViewEntryPassword && !grantPermissions.GrantViewEntryPassword) return false;
            if (permissionSet.GrantViewEntryHistory && !grantPermissions.GrantViewEntryHistory) return false;
            if (permissionSet.GrantUseViaProxy && !grantPermissions.GrantUseViaProxy) return false;
            if (permissionSet.GrantViewRecordedSessions && !grantPermissions.GrantViewRecordedSessions) return false;
            if (permissionSet.GrantSetBlockInheritance && !grantPermissions.GrantSetBlockInheritance) return false;
            if (permissionSet.GrantViewOffline && !grantPermissions.GrantViewOffline) return false;
            if (permissionSet.GrantViewSecurity && !grantPermissions.GrantViewSecurity) return false;
            if (permissionSet.GrantModifyNotificationSettings && !grantPermissions.GrantModifyNotificationSettings) return false;
            if (permissionSet.GrantModifyCommentSettings && !grantPermissions.GrantModifyCommentSettings) return false;
            if (permissionSet.GrantModifyPasswordAutoChangeSettings && !grantPermissions.GrantModifyPasswordAutoChangeSettings) return false;
            if (permissionSet.GrantViewRecordedSessions && !grantPermissions.GrantViewRecordedSessions) return false;
            // GrantPermissions in the set requires GrantPermissions in the grantor.
            if (permissionSet.GrantPermissions && !grantPermissions.GrantPermissions) return false;

            var permissionSetHasGrantPermission = permissionSet.GrantAddEntries || permissionSet.GrantAddFolders ||
                                                  permissionSet.GrantDeleteEntries || permissionSet.GrantDeleteFolders ||
                                                  permissionSet.GrantModifyEntries || permissionSet.GrantModifyProxySettings ||
                                                  permissionSet.GrantModifyFolderNames ||
                                                  permissionSet.GrantMoveEntries || permissionSet.GrantMoveFolders ||
                                                  permissionSet.GrantViewEntryNames || permissionSet.GrantViewFolders ||
                                                  permissionSet.GrantViewEntryContents || permissionSet.GrantViewEntryPassword ||
                                                  permissionSet.GrantViewEntryHistory || permissionSet.GrantUseViaProxy ||
                                                  permissionSet.GrantViewRecordedSessions || permissionSet.GrantSetBlockInheritance ||
                                                  permissionSet.GrantViewOffline || permissionSet.GrantViewSecurity ||
                                                  permissionSet.GrantModifyNotificationSettings || permissionSet.GrantModifyCommentSettings || permissionSet.GrantModifyPasswordAutoChangeSettings ||
                                                  permissionSet.GrantViewRecordedSessions;

            // For example, take a grantor holding only GrantViewFolders. The set {ViewFolders}
            // passes and has no Grant flags, so the result is true. The set {GrantViewFolders}
            // passes the per-flag checks but contains a Grant flag while the grantor lacks
            // GrantPermissions, so the result is false.
            return grantPermissions.GrantPermissions || !permissionSetHasGrantPermission;
        }

        /// <summary>
        /// This is stricter than CanBeGranted. Besides the grant rules, the grantor must already
        /// hold every action the set allows. The set's Grant flags get no further check beyond
        /// CanBeGranted.
        /// </summary>
        public bool CanBeGrantedToSelf(IPermissionSet permissionSet, IPermissionSet grantPermissions)
        {
            if (!CanBeGranted(permissionSet, grantPermissions)) return false;

            // For example, take a grantor holding GrantViewEntryPassword but not
            // ViewEntryPassword. CanBeGranted allows the set {ViewEntryPassword}, but this method
            // returns false at the ViewEntryPassword check.
            if (permissionSet.AddEntries && !grantPermissions.AddEntries) return false;
            if (permissionSet.AddFolders && !grantPermissions.AddFolders) return false;
            if (permissionSet.DeleteEntries && !grantPermissions.DeleteEntries) return false;
            if (permissionSet.DeleteFolders && !grantPermissions.DeleteFolders) return false;
            if (permissionSet.ModifyEntries && !grantPermissions.ModifyEntries) return false;
            if (permissionSet.ModifyProxySettings && !grantPermissions.ModifyProxySettings) return false;
            if (permissionSet.ModifyFolderNames && !grantPermissions.ModifyFolderNames) return false;
            if (permissionSet.MoveEntries && !grantPermissions.MoveEntries) return false;
            if (permissionSet.MoveFolders && !grantPermissions.MoveFolders) return false;
            if (permissionSet.ViewEntryNames && !grantPermissions.ViewEntryNames) return false;
            if (permissionSet.ViewFolders && !grantPermissions.ViewFolders) return false;
            if (permissionSet.ViewEntryContents && !grantPermissions.ViewEntryContents) return false;
            if (permissionSet.ViewEntryPassword && !grantPermissions.ViewEntryPassword) return false;
            if (permissionSet.ViewEntryHistory && !grantPermissions.ViewEntryHistory) return false;
            if (permissionSet.UseViaProxy && !grantPermissions.UseViaProxy) return false;
            if (permissionSet.ViewRecordedSessions && !grantPermissions.ViewRecordedSessions) return false;
            if (permissionSet.SetBlockInheritance && !grantPermissions.SetBlockInheritance) return false;
            if (permissionSet.ViewOffline && !grantPermissions.ViewOffline) return false;
            if (permissionSet.ViewSecurity && !grantPermissions.ViewSecurity) return false;
            if (permissionSet.ModifyNotificationSettings && !grantPermissions.ModifyNotificationSettings) return false;
            if (permissionSet.ModifyCommentSettings && !grantPermissions.ModifyCommentSettings) return false;
            if (permissionSet.ModifyPasswordAutoChangeSettings && !grantPermissions.ModifyPasswordAutoChangeSettings) return false;
            if (permissionSet.ViewRecordedSessions && !grantPermissions.ViewRecordedSessions) return false;

            return true;
        }
    }
}
