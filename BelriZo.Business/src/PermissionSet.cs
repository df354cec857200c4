/*
 * Business-side permission set built on CredObjAction, with model copy helpers, flag-by-flag
 * equality and a subset test over the same list of boolean permissions. MakeName combines these:
 * it removes duplicate sets with Equals, keeps only the sets not contained in another remaining
 * set according to IsSubsetOf, and joins their names with " & ". Equals and IsSubsetOf check the
 * same flags. A new permission flag must therefore be added to both, or sets that differ only in
 * that flag will compare equal and count as subsets of each other.
 */
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class PermissionSet : CredObjAction
    {
        /// <summary>
        /// Builds a new instance and fills it through the inherited CopyFromModel.
        /// </summary>
        public static PermissionSet FromDataModel(BelriZo.Business.Data.IPermissionSet model)
        {
            var ps = new PermissionSet();
            ps.CopyFromModel(model);
            return ps;
        }

        /// <summary>
        /// Delegates entirely to the base CopyToModel; nothing specific to PermissionSet is
        /// written.
        /// </summary>
        public void CopyToModel(BelriZo.Business.Data.IPermissionSet model)
        {
            base.CopyToModel(model);
        }

        /// <summary>
        /// Only the permission flags are compared, not Name, so two differently named sets with
        /// identical flags are equal. ps must not be null, because it is dereferenced on the first
        /// comparison.
        /// </summary>
        public bool Equals(PermissionSet ps)
        {
            return
                ps.AddEntries == this.AddEntries && 
                ps.AddFolders == this.AddFolders && 
                ps.DeleteEntries == this.DeleteEntries && 
                ps.DeleteFolders == this.DeleteFolders && 
                ps.ModifyEntries == this.ModifyEntries && 
                ps.ModifyProxySettings == this.ModifyProxySettings && 
                ps.ModifyFolderNames == this.ModifyFolderNames && 
                ps.ModifyNotificationSettings == this.ModifyNotificationSettings && 
                ps.ModifyCommentSettings == this.ModifyCommentSettings && 
                ps.ModifyPasswordAutoChangeSettings == this.ModifyPasswordAutoChangeSettings && 
                ps.MoveEntries == this.MoveEntries && 
                ps.MoveFolders == this.MoveFolders && 
                ps.ViewEntryContents == this.ViewEntryContents && 
                ps.ViewEntryPassword == this.ViewEntryPassword && 
                ps.ViewEntryNames == this.ViewEntryNames && 
                ps.ViewFolders == this.ViewFolders && 
                ps.ViewEntryHistory == this.ViewEntryHistory && 
                ps.ViewSecurity == this.ViewSecurity && 
                ps.SetBlockInheritance == this.SetBlockInheritance && 
                ps.UseViaProxy == this.UseViaProxy && 
                ps.ViewRecordedSessions == this.ViewRecordedSessions && 
                ps.GrantAddEntries == this.GrantAddEntries && 
                ps.GrantAddFolders == this.GrantAddFolders && 
                ps.GrantDeleteEntries == this.GrantDeleteEntries && 
                ps.GrantDeleteFolders == this.GrantDeleteFolders && 
                ps.GrantModifyEntries == this.GrantModifyEntries && 
                ps.GrantModifyProxySettings == this.GrantModifyProxySettings && 
                ps.GrantModifyFolderNames == this.GrantModifyFolderNames && 
                ps.GrantModifyNotificationSettings == this.GrantModifyNotificationSettings && 
                ps.GrantModifyCommentSettings == this.GrantModifyCommentSettings && 
                ps.GrantModifyPasswordAutoChangeSettings == this.GrantModifyPasswordAutoChangeSettings && 
                ps.GrantMoveEntries == this.GrantMoveEntries && 
                ps.GrantMoveFolders == this.GrantMoveFolders && 
                ps.GrantViewEntryContents == this.GrantViewEntryContents && 
                ps.GrantViewEntryPassword == this.GrantViewEntryPassword && 
                ps.GrantViewEntryNames == this.GrantViewEntryNames && 
                ps.GrantViewFolders == this.GrantViewFolders && 
                ps.GrantViewEntryHistory == this.GrantViewEntryHistory && 
                ps.GrantViewSecurity == this.GrantViewSecurity && 
                ps.GrantUseViaProxy == this.GrantUseViaProxy && 
                ps.GrantViewRecordedSessions == this.GrantViewRecordedSessions && 
                ps.GrantPermissions == this.GrantPermissions && 
                ps.GrantSetBlockInheritance == this.GrantSetBlockInheritance &&
                ps.ViewOffline == this.ViewOffline &&
                ps.GrantViewOffline == this.GrantViewOffline;
        }

        /// <summary>
        /// Example: View has ViewFolders, Edit has ViewFolders and ModifyEntries, and Audit has
        /// ViewEntryHistory. All three are distinct, but View is a subset of Edit and is dropped,
        /// so the result is "Audit &amp; Edit" in name order. An empty input gives an empty string.
        /// </summary>
        public static string MakeName(IEnumerable<PermissionSet> permissionSets)
        {
            // Find "top" nodes in our graph, i.e., PermissionSets that don't have "shadow"
            var distinctPermissionSets = DistinctSets(permissionSets).OrderBy(p => p.Name);

            // The reference check stops a set from excluding itself, since every set is a subset
            // of itself. After DistinctSets no two remaining sets have equal flags, so two sets
            // can never remove each other as mutual subsets.
            var defaultSet = distinctPermissionSets
                .Where(permissionSet => !distinctPermissionSets.Any(permSet => permissionSet.IsSubsetOf(permSet) && ((object)permSet != (object)permissionSet)))
                .ToList();

            // Names keep the alphabetical order set by OrderBy above.
            var setNames = defaultSet.Select(ps => ps.Name);
            return string.Join(" & ", setNames);
        }

        /// <summary>
        /// Keeps the first set of each distinct flag combination, in input order, by comparing
        /// every candidate against all sets kept so far; this takes quadratic time in the number of
        /// sets.
        /// </summary>
        private static IList<PermissionSet> DistinctSets(IEnumerable<PermissionSet> permissionSets)
        {
            var distinctPermissionSets = new List<PermissionSet>();
            // UniqueSet becomes true when an equal set is already kept, and the candidate is added
            // only while it stays false.
            bool UniqueSet;
            foreach (var permissionSet in permissionSets)
            {
                UniqueSet = false;
                foreach (var DistinctPermSet in distinctPermissionSets)
                {
                    if (permissionSet.Equals(DistinctPermSet))
                    {
                        UniqueSet = true;
                        break;
                    }
                }

                if (!UniqueSet)
                {
                    distinctPermissionSets.Add(permissionSet);
                }
            }
            return distinctPermissionSets;
        }

        /// <summary>
        /// Each clause is an implication: any flag set on this instance must also be set on ps.
        /// Example: this has only ViewFolders and ps has ViewFolders and ModifyEntries, so the
        /// result is true; reversed, the ModifyEntries clause fails and the result is false. Equal
        /// sets are subsets of each other.
        /// </summary>
        public bool IsSubsetOf(PermissionSet ps)
        {
            if ((ps.AddEntries || !this.AddEntries) &&
                (ps.AddFolders || !this.AddFolders) &&
                (ps.DeleteEntries || !this.DeleteEntries) &&
                (ps.DeleteFolders || !this.DeleteFolders) &&
                (ps.ModifyEntries || !this.ModifyEntries) &&
                (ps.ModifyProxySettings || !this.ModifyProxySettings) &&
                (ps.ModifyFolderNames || !this.ModifyFolderNames) &&
                (ps.ModifyNotificationSettings || !this.ModifyNotificationSettings) &&
                (ps.ModifyCommentSettings || !this.ModifyCommentSettings) &&
                (ps.ModifyPasswordAutoChangeSettings || !this.ModifyPasswordAutoChangeSettings) &&
                (ps.MoveEntries || !this.MoveEntries) &&
                (ps.MoveFolders || !this.MoveFolders) &&
                (ps.ViewEntryContents || !this.ViewEntryContents) &&
                (ps.ViewEntryPassword || !this.ViewEntryPassword) &&
                (ps.ViewEntryNames || !this.ViewEntryNames) &&
                (ps.ViewFolders || !this.ViewFolders) &&
                (ps.ViewEntryHistory || !this.ViewEntryHistory) &&
                (ps.ViewSecurity || !this.ViewSecurity) &&
                (ps.SetBlockInheritance || !this.SetBlockInheritance) &&
                (ps.UseViaProxy || !this.UseViaProxy) &&
                (ps.ViewRecordedSessions || !this.ViewRecordedSessions) &&
                (ps.GrantAddEntries || !this.GrantAddEntries) &&
                (ps.GrantAddFolders || !this.GrantAddFolders) &&
                (ps.GrantDeleteEntries || !this.GrantDeleteEntries) &&
                (ps.GrantDeleteFolders || !this.GrantDeleteFolders) &&
                (ps.GrantModifyEntries || !this.GrantModifyEntries) &&
                (ps.GrantModifyProxySettings || !this.GrantModifyProxySettings) &&
                (ps.GrantModifyFolderNames || !this.GrantModifyFolderNames) &&
                (ps.GrantModifyNotificationSettings || !this.GrantModifyNotificationSettings) &&
                (ps.GrantModifyCommentSettings || !this.GrantModifyCommentSettings) &&
                (ps.GrantModifyPasswordAutoChangeSettings || !this.GrantModifyPasswordAutoChangeSettings) &&
                (ps.GrantMoveEntries || !this.GrantMoveEntries) &&
                (ps.GrantMoveFolders || !this.GrantMoveFolders) &&
                (ps.GrantViewEntryContents || !this.GrantViewEntryContents) &&
                (ps.GrantViewEntryPassword || !this.GrantViewEntryPassword) &&
                (ps.GrantViewEntryNames || !this.GrantViewEntryNames) &&
                (ps.GrantViewFolders || !this.GrantViewFolders) &&
                (ps.GrantViewEntryHistory || !this.GrantViewEntryHistory) &&
                (ps.GrantViewSecurity || !this.GrantViewSecurity) &&
                (ps.GrantUseViaProxy || !this.GrantUseViaProxy) &&
                (ps.GrantViewRecordedSessions || !this.GrantViewRecordedSessions) &&
                (ps.GrantPermissions || !this.GrantPermissions) &&
                (ps.GrantSetBlockInheritance || !this.GrantSetBlockInheritance) &&
                (ps.ViewOffline || !this.ViewOffline) &&
                (ps.GrantViewOffline || !this.GrantViewOffline))
            {
                return true;
            }
            return false;
        }
    }
}
