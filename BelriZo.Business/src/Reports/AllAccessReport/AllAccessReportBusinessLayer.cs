/*
 * Builds a CSV report of which users hold which permission sets on each credential group and
 * credential, and when that access expires. DoGenerateReport reads all credential objects, users,
 * permission sets, roles and the grouped access rows. It expands role grants to their effective
 * users in a map keyed by object, user and permission set, and builds a parent-to-children tree.
 * PopulatePathsAndAccess then walks that tree depth first, flattening it into parallel arrays and
 * a three-dimensional expiry matrix in which unblocked objects inherit from their parent. Finally
 * it writes, as CSV with the chosen columns, the rows between StartIndex and EndIndex that the
 * requesting user may see.
 */
using Pleasant;
using BelriZo.Business.Data;
using MelveTec;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using Pleasant.Core;
using BeltaTor.Model;
using IUser = BelriZo.Business.Data.IUser;
using IRole = BelriZo.Business.Data.IRole;

namespace BelriZo.Business.Reports.AllAccessReport
{
    public class AllAccessReportBusinessLayer : IAllAccessReportBusinessLayer
    {
        /// <summary>
        /// Both public entry points run their work through this wrapper, and the private Do methods
        /// hold the logic.
        /// </summary>
        private readonly BusinessWrapper _businessWrapper;

        public AllAccessReportBusinessLayer()
        {
            this._businessWrapper = new BusinessWrapper();
        }

        #region Class and Struct Defs
        /// <summary>
        /// One node of the credential tree, either a group or a credential; IsGroup decides its
        /// place among siblings and whether its path ends in a slash.
        /// </summary>
        private class CredObjInfo
        {
            public Guid Id { get; set; }

            public string Name { get; set; }

            public bool IsGroup { get; set; }

            public CredObjInfo(Guid id, string name, bool isGroup)
            {
                this.Id = id;
                this.Name = name;
                this.IsGroup = isGroup;
            }
        }

        /// <summary>
        /// A user id with the display name that both orders the user list and fills the UserName
        /// column.
        /// </summary>
        private class UserInfo
        {
            public Guid Id { get; set; }

            public string UserName { get; set; }

            public UserInfo(Guid id, string userName)
            {
                this.Id = id;
                this.UserName = userName;
            }
        }

        /// <summary>
        /// A permission set id and name; its position in the name-ordered list is the third index
        /// of the access matrix.
        /// </summary>
        private class PermissionSetInfo
        {
            public Guid Id { get; set; }

            public string Name { get; set; }

            public PermissionSetInfo(Guid id, string name)
            {
                this.Id = id;
                this.Name = name;
            }
        }

        /// <summary>
        /// One row of the grouped AccessRow query; a NULL id column becomes Guid.Empty, and
        /// MaxExpiry is null only when every AccessExpiry in that group is NULL.
        /// </summary>
        private class AccessRowInfo
        {
            public Guid PermissionSetId { get; set; }

            public Guid UserId { get; set; }

            public Guid RoleId { get; set; }

            public Guid CredentialObjectId { get; set; }

            public DateTimeOffset? MaxExpiry { get; set; }
        }

        /// <summary>
        /// Inputs for the tree walk, all built in DoGenerateReport; Blocked holds every credential
        /// object, so its size fixes how many slots the result arrays get.
        /// </summary>
        private class PopulateInfo
        {
            public Dictionary<Guid, List<CredObjInfo>> Children { get; set; }

            /// <summary>
            /// Maps each credential object id to its PermissionInheritanceBlocked flag; the walk
            /// reads it for every node, so each group and credential must appear here.
            /// </summary>
            public Dictionary<Guid, bool> Blocked { get; set; }

            public Guid StartId { get; set; }

            public List<UserInfo> UsersList { get; set; }

            public List<PermissionSetInfo> PermissionSetList { get; set; }

            /// <summary>
            /// Key is (credential object, user, permission set); value is the latest expiry, with
            /// MinValue meaning the grant never expires.
            /// </summary>
            public Dictionary<Tuple<Guid, Guid, Guid>, DateTimeOffset> AccessMap { get; set; }

            public PopulateCounts GetCounts()
            {
                return new PopulateCounts()
                {
                    NumCredObjs = Blocked.Count,
                    NumUsers = UsersList.Count,
                    NumPermSets = PermissionSetList.Count
                };
            }
        }

        private class PopulateCounts
        {
            public int NumCredObjs { get; set; }

            public int NumUsers { get; set; }

            public int NumPermSets { get; set; }
        }

        /// <summary>
        /// Flattened tree in walk order: index i of CredObjIds, FullPaths, IsGroups and the first
        /// dimension of Access all refer to the same object.
        /// </summary>
        private class PopulateResult
        {
            public Guid[] CredObjIds { get; set; }

            public string[] FullPaths { get; set; }

            public bool[] IsGroups { get; set; }

            public int StartIndex { get; set; }

            public int EndIndex { get; set; }

            public DateTimeOffset[,,] Access { get; set; }

            public PopulateResult(PopulateInfo info)
            {
                var counts = info.GetCounts();

                var numCredObjs = counts.NumCredObjs;
                var numUsers = counts.NumUsers;
                var numPermSets = counts.NumPermSets;

                this.CredObjIds = new Guid[numCredObjs];
                this.FullPaths = new string[numCredObjs];
                this.IsGroups = new bool[numCredObjs];
                this.StartIndex = 0;
                // Until the walk finds the start id, StartIndex 0 and EndIndex -1 give an empty
                // range, so the report then writes no data rows.
                this.EndIndex = -1;
                this.Access = new DateTimeOffset[numCredObjs, numUsers, numPermSets];

                // Every cell starts as MaxValue, the no-access marker that the report skips,
                // because MinValue is kept for access with no expiry.
                for (var i = 0; i < numCredObjs; i++)
                {
                    for (var j = 0; j < numUsers; j++)
                    {
                        for (var q = 0; q < numPermSets; q++)
                            this.Access[i, j, q] = DateTimeOffset.MaxValue;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the id of the single credential group with no parent; Single throws when there
        /// is none or more than one.
        /// </summary>
        public Guid ReadRootId(BelriZoDataContext context)
        {
            return this._businessWrapper.DoBusinessWork<Guid>(
                () =>
                {
                    return this.DoReadRootId(context);
                }, true);
        }

        private Guid DoReadRootId(BelriZoDataContext context)
        {
            using (var dataScope = new DataScope())
            {
                var root = dataScope.Repository.Linq<ICredentialGroup>().Single((ICredentialGroup g) => g.Parent == null);
                return root.Id;
            }
        }

        /// <summary>
        /// Returns the CSV text for the subtree rooted at startId, limited to the columns flagged
        /// in cols.
        /// </summary>
        public string GenerateReport(BelriZoDataContext context, IDatabaseEngineRegistry registry, Guid startId, AllAccessColumns cols)
        {
            return this._businessWrapper.DoBusinessWork<string>(
                () =>
                {
                    return this.DoGenerateReport(context, registry, startId, cols);
                }, true);
        }

        /// <summary>
        /// Fills result slots for credObjs and, through recursion, all their descendants, starting
        /// at parentIdx + 1, and returns the next free index. Siblings go entries first, then
        /// groups, each by name, so a group's subtree sits in a contiguous block right after it.
        /// Example: entry a at 0, group G at 1 with entry x at 2, then group H at 3; with startId
        /// G, StartIndex is 1 and EndIndex 3, covering G and x.
        /// </summary>
        private static int PopulatePathsAndAccess(PopulateInfo popInfo, PopulateResult popResult, List<CredObjInfo> credObjs, PopulateCounts popCounts, int parentIdx = -1)
        {
            // Parent Idx = -1 means it has no/null parent (is the root)
            var numUsers = popCounts.NumUsers;
            var numPermSets = popCounts.NumPermSets;

            // Children are placed right after their parent, so the first sibling gets parentIdx +
            // 1, which is 0 for the top-level call.
            int runningIdx = parentIdx + 1;
            bool inEndGroup = false;

            foreach (var credObj in credObjs.OrderBy(m => m.IsGroup).ThenBy(m => m.Name))
            {
                popResult.CredObjIds[runningIdx] = credObj.Id;
                popResult.IsGroups[runningIdx] = credObj.IsGroup;

                // If starting group is specified:
                // EndIndex is one AFTER the end of the starting group's blocked section
                // StartIndex is start of actively incrementing entries for it; blocked section is between StartIndex and EndIndex
                if (inEndGroup)
                {
                    // By the time the next sibling is reached, the start group's whole subtree has
                    // been written, so this index is one past its last slot.
                    popResult.EndIndex = runningIdx;
                    inEndGroup = false;
                }
                else if (credObj.Id == popInfo.StartId)
                {
                    popResult.StartIndex = runningIdx;
                    inEndGroup = true;
                }
                // Use / as path separator to distinguish groups from terminal data CredentialObjs
                var fullPath = parentIdx == -1 ? "" : popResult.FullPaths[parentIdx];
                // Example: entry x under the path Root/G/ becomes Root/G/x, while a group H there
                // becomes Root/G/H/.
                popResult.FullPaths[runningIdx] = fullPath + credObj.Name + (credObj.IsGroup ? "/" : "");

                // Throws KeyNotFoundException if an id reached through the tree is missing from
                // Blocked.
                var isBlocked = popInfo.Blocked[credObj.Id];

                for (var i = 0; i < numUsers; i++)
                {
                    var user = popInfo.UsersList[i];

                    for (var q = 0; q < numPermSets; q++)
                    {
                        var permSet = popInfo.PermissionSetList[q];

                        var hasAccess = popInfo.AccessMap.TryGetValue(
                            new Tuple<Guid, Guid, Guid>(credObj.Id, user.Id, permSet.Id), out var expiry);
                        if (!hasAccess)
                        {
                            // ... no direct user or role access entry for this permission for the CredObject
                            // Default 'not set' value is Max for comparisons
                            expiry = DateTimeOffset.MaxValue;
                        }

                        // If not blocked, just inherit since all previous entries have been filled in  
                        if (!isBlocked && parentIdx != -1)
                        {
                            // Parents are written before their children, so this cell is already
                            // final. With no direct grant the parent's value is taken as is,
                            // MaxValue included; with a direct grant the parent's value replaces
                            // it only when the parent has access and a later expiry.
                            var pExpiry = popResult.Access[parentIdx, i, q];
                            if (!hasAccess || (pExpiry != DateTimeOffset.MaxValue && pExpiry > expiry))
                                expiry = pExpiry;
                        }

                        popResult.Access[runningIdx, i, q] = expiry;
                    }
                }

                //recursion when data becomes jagged (already sorted by isgroup then by name above)
                if (credObj.IsGroup && popInfo.Children.TryGetValue(credObj.Id, out var children))
                    runningIdx = AllAccessReportBusinessLayer.PopulatePathsAndAccess(popInfo, popResult, children, popCounts, runningIdx);
                else
                    runningIdx++;
            }

            // If starting group is specified:
            // If group we started with had no children, EndIndex is its end (otherwise it is one after the end of its blocked section)
            if (inEndGroup)
                popResult.EndIndex = runningIdx;

            // The returned index is one past the last slot this call and its recursions wrote, and
            // the caller uses it as its next sibling's slot; a group with no children entry takes
            // just one slot.
            return runningIdx;
        }

        /// <summary>
        /// Runs in one DataScope: it reads data, builds the access map and tree, flattens them,
        /// works out visibility for the active user, then writes CSV. A group with no parent must
        /// exist, since children[Guid.Empty] throws otherwise.
        /// </summary>
        private string DoGenerateReport(BelriZoDataContext context, IDatabaseEngineRegistry registry, Guid startId, AllAccessColumns cols)
        {
            #region Read Data
            using (var dataScope = new DataScope())
            {
                // We need all CredObs not just the ones the active user might have perms to view
                // accessmap does not include any CredObjId's that were not found to match a permission entry
                var objects = dataScope.Repository.Linq<ICredentialObject>().ToDictionary(m => m.Id, m => m.PermissionInheritanceBlocked);

                // Users that can access the CredentialObject
                var users = dataScope.Repository.Linq<IUser>()
                        .Select(m => new UserInfo(m.Id, m.DirectoryQualifiedName()))
                        .ToList().OrderBy(m => m.UserName).ToList(); // Need ToList to apply nothing before it

                // Permission Sets that applies to the CredentialObject
                var permissionsForCredObject = dataScope.Repository.Linq<IPermissionSet>()
                    .Where(m => m.Name != null)
                    .OrderBy(m => m.Name)
                    .Select(m => new PermissionSetInfo(m.Id, m.Name))
                    .ToList();

                var accesses = new List<AccessRowInfo>();

                // Groups by relevant columns and selects the latest expiry of each group
                // Can't get access to underlying data trivially for grouping though so have to use raw commands
                using (var database = registry.DefaultEngine.CreateDatabase())
                using (var command = database.CreateCommand())
                {
                    // Runs raw SQL on a connection from the default engine, with identifiers
                    // quoted by the database itself. It returns one row per distinct permission
                    // set, user, role and object, holding the latest expiry for that combination.
                    command.CommandText = string.Format(
                            "select {0}, {1}, {2}, {3}, max({4}) from {5} group by {0}, {1}, {2}, {3}",
                            database.QuoteColumn("PermissionSetId"),
                            database.QuoteColumn("UserId"),
                            database.QuoteColumn("RoleId"),
                            database.QuoteColumn("CredentialObjectId"),
                            database.QuoteColumn("AccessExpiry"),
                            database.QuoteTable(new MetaTableName((string)null, "AccessRow")));
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // A NULL id becomes Guid.Empty; an empty UserId later marks the row as
                            // a role grant.
                            var pid = dataReader.IsDBNull(0) ? Guid.Empty : dataReader.GetGuid(0);
                            var uid = dataReader.IsDBNull(1) ? Guid.Empty : dataReader.GetGuid(1);
                            var rid = dataReader.IsDBNull(2) ? Guid.Empty : dataReader.GetGuid(2);
                            var cid = dataReader.IsDBNull(3) ? Guid.Empty : dataReader.GetGuid(3);

                            // new DateTimeOffset(DateTime) takes its offset from the value's Kind:
                            // zero for Utc, the local offset for Local or Unspecified.
                            var maxExpiry = dataReader.IsDBNull(4) ? (DateTimeOffset?)null : new DateTimeOffset(dataReader.GetDateTime(4));

                            accesses.Add(new AccessRowInfo()
                            {
                                PermissionSetId = pid,
                                UserId = uid,
                                RoleId = rid,
                                CredentialObjectId = cid,
                                MaxExpiry = maxExpiry
                            });
                        }
                    }
                }

                // Role id to the ids of its effective users, used to expand role grants into
                // per-user entries.
                var rolesToUsers = new Dictionary<Guid, List<Guid>>();
                foreach (var role in dataScope.Repository.Linq<IRole>())
                {
                    rolesToUsers.Add(
                        role.Id,
                        role.GetEffectiveUsers<IUser>().Select((IUser m) => m.Id).ToList());
                }

                var accessMap = new Dictionary<Tuple<Guid, Guid, Guid>, DateTimeOffset>();

                foreach (var access in accesses)
                {
                    var credId = access.CredentialObjectId;
                    var psId = access.PermissionSetId;
                    // A null maximum becomes MinValue, which the rest of the code reads as access
                    // with no expiry and prints as NULL.
                    var maxExpiry = access.MaxExpiry != null ? access.MaxExpiry.GetValueOrDefault() : DateTimeOffset.MinValue;

                    // Rows with no user are role grants and expand to every effective user of the
                    // role; the indexer throws if RoleId is not one of the roles read above.
                    var userIds = access.UserId == Guid.Empty ? rolesToUsers[access.RoleId] : new List<Guid>() { access.UserId };

                    foreach (var userId in userIds)
                    {
                        var key = new Tuple<Guid, Guid, Guid>(credId, userId, psId);
                        // The same object, user and permission set can arrive through several
                        // roles or a direct grant; the latest expiry wins, with MinValue (never
                        // expires) outranking every real date.
                        if (accessMap.TryGetValue(key, out var existingValue))
                        {
                            // Example: an existing MinValue is never replaced, while an existing
                            // date gives way to MinValue or to any later date.
                            if (existingValue != DateTimeOffset.MinValue && (maxExpiry == DateTimeOffset.MinValue || maxExpiry > existingValue))
                                accessMap[key] = maxExpiry;
                        }
                        else
                            accessMap.Add(key, maxExpiry);
                    }
                }

                // Groups and CredObjects by parent Id, with special Guid.Empty entry for top-level (EasyPASS Root group); children cannot be empty
                var children = new Dictionary<Guid, List<CredObjInfo>>();

                // Groups are keyed by parent id, Guid.Empty for the group with no parent, so
                // children[Guid.Empty] holds the top level of the tree.
                foreach (var cg in dataScope.Repository.Linq<ICredentialGroup>())
                {
                    var pid = cg.Parent == null ? Guid.Empty : cg.Parent.Id;

                    if (children.TryGetValue(pid, out var childList))
                        childList.Add(new CredObjInfo(cg.Id, cg.Name, true));
                    else
                        children.Add(pid, new List<CredObjInfo>() { new CredObjInfo(cg.Id, cg.Name, true) });
                }

                // Credentials are keyed by their group, and CredentialGroup is dereferenced for
                // each one, so it must be set.
                foreach (var dc in dataScope.Repository.Linq<ICredential>())
                {
                    var pid = dc.CredentialGroup.Id;

                    if (children.TryGetValue(pid, out var childList))
                        childList.Add(new CredObjInfo(dc.Id, dc.Name, false));
                    else
                        children.Add(pid, new List<CredObjInfo>() { new CredObjInfo(dc.Id, dc.Name, false) });
                }

                // Populate info to store flattened info for file generation
                var populateInfo = new PopulateInfo()
                {
                    Children = children,
                    Blocked = objects,
                    StartId = startId,
                    UsersList = users,
                    PermissionSetList = permissionsForCredObject,
                    AccessMap = accessMap
                };
                // Counts come from the full dictionary and lists, so the result arrays hold every
                // credential object even when startId names a subtree.
                var populateCounts = populateInfo.GetCounts();
                var populateResult = new PopulateResult(populateInfo);
                // Walks from the top level, filling populateResult and setting StartIndex and
                // EndIndex when startId is found.
                PopulatePathsAndAccess(populateInfo, populateResult, children[Guid.Empty], populateCounts);
                #endregion

                var numCredObjs = populateCounts.NumCredObjs;
                var numUsers = populateCounts.NumUsers;
                var numPermSets = populateCounts.NumPermSets;

                // Only indexes in the half-open range from startIdx to endIdx are used below.
                var startIdx = populateResult.StartIndex;
                var endIdx = populateResult.EndIndex;

                var credObjectIds = populateResult.CredObjIds;
                var fullPaths = populateResult.FullPaths;

                // CSV field writer: wraps the text in quotes, doubles inner quotes and appends the
                // separator, so a"b becomes "a""b",.
                var quoteField = new Func<string, string>((string s) => "\"" + s.Replace("\"", "\"\"") + "\",");

                var usernamesStr = users.Select(m => quoteField(m.UserName)).ToArray();
                var permissionsStr = permissionsForCredObject.Select(m => quoteField(m.Name)).ToArray();
                var permissionsId = permissionsForCredObject.Select(m => m.Id).ToArray();
                // Ids are written unquoted with a trailing comma, matching the separator that
                // quoteField adds.
                var permissionsIdStr = permissionsForCredObject.Select(m => m.Id.ToString() + ',').ToArray();

                var isGroups = populateResult.IsGroups;
                var accessMatrix = populateResult.Access;

                //CredentialObjects can have AccessRows which make it's 'blocked' on those permission sets but they aren't necessarily View Folders/View Entries...
                //It's not class 'blocked' in this situation yet it's not applicable to show since it's not a folder/entry view permission
                HashSet<Guid> pidsOfNonFolderViewPerms = new HashSet<Guid>(dataScope.Repository.Linq<IPermissionSet>().
                    Where(m => m.Name != null && !m.ViewFolders).
                    Select(m => m.Id).ToList());
                HashSet<Guid> pidsOfNonEntryViewPerms = new HashSet<Guid>(dataScope.Repository.Linq<IPermissionSet>().
                    Where(m => m.Name != null && !m.ViewEntryNames).
                    Select(m => m.Id).ToList());
                // Indexed like permissionsForCredObject, so index q matches the third matrix
                // index; both queries use the same Name != null filter.
                bool[] pidIsNonFolderViewPerm = new bool[numPermSets];
                bool[] pidIsNonEntryViewPerm = new bool[numPermSets];
                for (int pi = 0; pi < numPermSets; pi++)
                {
                    var pid = permissionsId[pi];
                    pidIsNonFolderViewPerm[pi] = pidsOfNonFolderViewPerms.Contains(pid);
                    pidIsNonEntryViewPerm[pi] = pidsOfNonEntryViewPerms.Contains(pid);
                }

                //Find the index of the user that requested this report
                var activeUserIdx = users.FindIndex(m => m.Id == context.ActiveUserId);
                //Filter any groups that would contain an entry that's not visible to the active user; all group names are always visible to ALL users
                //Only necessary to filter groups to 'show permission' will not match permissions for 'view credential/entry names'
                var isVisible = new bool[numCredObjs];

                if (activeUserIdx != -1)
                {
                    // An object is visible when the active user holds at least one set on it that
                    // shows it, ViewFolders for a group and ViewEntryNames for a credential; other
                    // sets are skipped, and the first match ends the search.
                    for (int i = startIdx; i < endIdx; i++)
                    {
                        var isGroup = isGroups[i];

                        for (int q = 0; q < numPermSets; q++)
                        {
                            var accessExpiry = accessMatrix[i, activeUserIdx, q];
                            //activeuser has this permission and so they need only see this column to make group/entry visible, otherwise check others
                            if (accessExpiry != DateTimeOffset.MaxValue)
                            {
                                if (isGroup && pidIsNonFolderViewPerm[q])
                                    continue;
                                if ((!isGroup) && pidIsNonEntryViewPerm[q])
                                    continue;

                                isVisible[i] = true;
                                break;
                            }
                        }
                    }
                }

                // Each chosen column's header ends with a comma, and the last column is always
                // present as either the expiry header or the text NULL, so no line ends in a
                // separator.
                var str = new StringBuilder("", 4096);
                bool writeCredObjName = cols.HasFlag(AllAccessColumns.CredObjName);
                bool writeCredObjId = cols.HasFlag(AllAccessColumns.CredObjId);
                bool writeUserName = cols.HasFlag(AllAccessColumns.UserName);
                bool writeAccessLevelName = cols.HasFlag(AllAccessColumns.AccessLevelName);
                bool writeAccessLevelId = cols.HasFlag(AllAccessColumns.AccessLevelId);
                bool writeAccessExpiry = cols.HasFlag(AllAccessColumns.AccessExpiry);
                if (writeCredObjName) { str.Append(AllAccessColumns.CredObjName.GetDisplayName()).Append(','); }
                if (writeCredObjId) { str.Append(AllAccessColumns.CredObjId.GetDisplayName()).Append(','); }
                if (writeUserName) { str.Append(AllAccessColumns.UserName.GetDisplayName()).Append(','); }
                if (writeAccessLevelName) { str.Append(AllAccessColumns.AccessLevelName.GetDisplayName()).Append(','); }
                if (writeAccessLevelId) { str.Append(AllAccessColumns.AccessLevelId.GetDisplayName()).Append(','); }
                str.Append(writeAccessExpiry? AllAccessColumns.AccessExpiry.GetDisplayName() : "NULL").AppendLine();
                // One line per visible object, user and permission set whose cell is not MaxValue,
                // in user order and then set order, both sorted by name.
                for (int i = startIdx; i < endIdx; i++)
                {
                    if (isVisible[i])
                    {
                        for (int j = 0; j < numUsers; j++)
                        {
                            for (int q = 0; q < numPermSets; q++)
                            {
                                var accessExpiry = accessMatrix[i, j, q];
                                if (accessExpiry != DateTimeOffset.MaxValue)
                                {
                                    // MinValue means no expiry and prints as NULL; other values
                                    // use the "u" format, which converts a DateTimeOffset to UTC.
                                    var accessExpiryStr = accessExpiry == DateTimeOffset.MinValue ? "NULL" : accessExpiry.ToString("u");

                                    if (writeCredObjName) { str.Append(quoteField(fullPaths[i])); }
                                    // Append(Guid) writes the default hyphenated form of the id.
                                    if (writeCredObjId) { str.Append(credObjectIds[i]).Append(','); }
                                    if (writeUserName) { str.Append(usernamesStr[j]); }
                                    if (writeAccessLevelName) { str.Append(permissionsStr[q]); }
                                    if (writeAccessLevelId) { str.Append(permissionsIdStr[q]); }
                                    str.Append(writeAccessExpiry ? accessExpiryStr : "NULL").AppendLine();
                                }
                            }
                        }
                    }
                }

                return str.ToString();
            }
        }
    }
}
