/*
 * Builds, for one user, a tree of credential groups and credentials with custom fields, file
 * attachments, tags, merged permission sets and comment triggers, then trims it to what that user
 * may see. ReadFullTreeForApi loads repository data inside one DataScope, reads join tables with
 * raw SQL through ReadLinksForApi, and groups rows by credential object id with ToTree. It then
 * runs a fixed sequence of passes over the tree: link children and credentials while counting
 * levels, fill other fields while counting groups per level, cascade inherited permissions
 * top-down while recording groups by level, compute group visibility bottom-up, and prune
 * invisible nodes. Each pass relies on what the previous one produced, so their order cannot
 * change.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System;
using MelveTec;
using Pleasant.DependencyInjection;
using BeltaTor.Model;
using M = BelriZo.Business.Data;


namespace BelriZo.Business
{
    public class CredentialObjectForApiHelper
    {
        /// <summary>
        /// Col1 and Col2 supply both the join table name (concatenated) and its column names (each
        /// plus "Id"), and SetIds receives the two ids in that same column order; for
        /// TagCredObjForApi this reads TagId and CredentialObjectId from table TagCredentialObject.
        /// </summary>
        interface ILinksForApi
        {
            string Col1 { get; }
            string Col2 { get; }
            void SetIds(Guid id1, Guid id2);
        }

        /// <summary>
        /// Lookup data for DoPopulateOtherFields: the GuidListMap properties are keyed by
        /// credential object id, while the plain dictionaries are keyed by the foreign id that the
        /// list items point at.
        /// </summary>
        class TreeInfo
        {
            public GuidListMap<CustomFieldForApi> CustomFieldsMap { get; set; }
            public GuidListMap<FileAttachmentForApi> FileAttachmentsMap { get; set; }
            public Dictionary<Guid, byte[]> FileAttachmentData { get; set; }
            public GuidListMap<TagCredObjForApi> TagLinksMap { get; set; }
            public Dictionary<Guid, string> Tags { get; set; }
            public GuidListMap<AccessRowForApi> AccessRowsMap { get; set; }
            public Dictionary<Guid, PermissionSetForApi> PermissionSets { get; set; }
            public GuidListMap<RequireCommentForApi> RequireCommentsMap { get; set; }
            public Dictionary<Guid, CommentTriggerForApi> CommentTriggers { get; set; }
        }

        class GuidListMap<T> : Dictionary<Guid, List<T>> where T : class, IHasCredentialObject
        {
            /// <summary>
            /// A missing key or a null list yields a new empty list, so callers can enumerate
            /// without checks; that empty list is not stored, so adding to it leaves the map
            /// unchanged.
            /// </summary>
            public List<T> GetList(Guid key)
            {
                List<T> list;
                var success = TryGetValue(key, out list);
                if (success && list != null)
                    return list;
                else
                    return new List<T>();
            }

            public List<U> GetJoinList<U>(Guid key, Dictionary<Guid, U> joinMap) where U : class
            {
                // The joinMap indexer throws KeyNotFoundException if any item's ForeignId has no
                // entry, so every referenced id must be present in joinMap.
                return GetList(key).Select(m => joinMap[m.ForeignId]).ToList();
            }

            public U GetJoinListAggregate<U>(Guid key, Dictionary<Guid, U> joinMap, Func<U,U,U> aggregate) where U : class, new()
            {
                // Seeding with a new U means an object with no rows gets a default-constructed
                // value instead of null; with two rows the result is aggregate(aggregate(new U(),
                // first), second).
                var starter = new U();
                return GetJoinList(key, joinMap).Aggregate(starter, aggregate);
            }
        }

        class CustomFieldForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            public string Name { get; set; }
            public string Value { get; set; }
            public CustomFieldType FieldType { get; set; }
            /// <summary>
            /// Custom fields join to no other table, so ForeignId is fixed and GetJoinList is not
            /// used with this type.
            /// </summary>
            public Guid ForeignId => Guid.Empty;

            public static CustomFieldForApi FromModel(M.ICustomField model)
            {
                return new CustomFieldForApi
                {
                    CredentialObjectId = model.CredentialObject.Id,
                    Name = model.Name,
                    Value = model.Value,
                    FieldType = model.FieldType
                };
            }

            /// <summary>
            /// A field whose FieldType is neither of these two values lands in neither list built
            /// by DoPopulateOtherFields.
            /// </summary>
            public bool IsAppField => FieldType == CustomFieldType.CustomApplicationField;
            public bool IsUserField => FieldType == CustomFieldType.CustomUserField;

            public KeyValuePair<string,string> ToPair()
            {
                return new KeyValuePair<string, string>(Name, Value);
            }
        }

        class FileAttachmentForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            public string FileName { get; set; }
            /// <summary>
            /// Holds the id of the attachment's data row, turned into bytes by ToPair.
            /// </summary>
            public Guid ForeignId { get; set; }

            public static FileAttachmentForApi FromModel(M.IFileAttachment model)
            {
                return new FileAttachmentForApi
                {
                    CredentialObjectId = model.CredentialObject.Id,
                    FileName = model.FileName,
                    ForeignId = model.FileAttachmentData.Id
                };
            }

            public KeyValuePair<string,byte[]> ToPair(Dictionary<Guid,byte[]> fileDataMap)
            {
                // Throws if the data id is missing from fileDataMap; ReadFullTreeForApi keeps only
                // attachments whose FileAttachmentData is non-null.
                return new KeyValuePair<string, byte[]>(FileName, fileDataMap[ForeignId]);
            }
        }

        class AccessRowForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            /// <summary>
            /// Id of the permission set that GetJoinListAggregate looks up and OR-merges.
            /// </summary>
            public Guid ForeignId { get; set; }

            public static AccessRowForApi FromModel(M.IAccessRow model)
            {
                return new AccessRowForApi
                {
                    CredentialObjectId = model.CredentialObject.Id,
                    ForeignId = model.PermissionSet.Id
                };
            }
        }

        class RequireCommentForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            /// <summary>
            /// Id of the comment trigger that GetJoinListAggregate looks up and OR-merges.
            /// </summary>
            public Guid ForeignId { get; set; }

            public static RequireCommentForApi FromModel(M.IRequireComment model)
            {
                return new RequireCommentForApi
                {
                    CredentialObjectId = model.CredentialObject.Id,
                    ForeignId = model.CommentTrigger.Id
                };
            }
        }

        class TagCredObjForApi : ILinksForApi, IHasCredentialObject
        {
            public string Col1 => "Tag";
            public string Col2 => "CredentialObject";
            public Guid ForeignId { get; set; }
            public Guid CredentialObjectId { get; set; }

            public void SetIds(Guid id1, Guid id2)
            {
                // id1 comes from the TagId column, so ForeignId is the tag id that GetJoinList
                // resolves to a tag name.
                ForeignId = id1;
                CredentialObjectId = id2;
            }
        }

        /// <summary>
        /// Not an IHasCredentialObject, so it never goes through ToTree; it only yields the
        /// require-comment ids that apply to the user.
        /// </summary>
        class RequireCommentUserForApi : ILinksForApi
        {
            public string Col1 => "RequireComment";
            public string Col2 => "User";
            public Guid RequireCommentId { get; set; }
            public Guid UserId { get; set; }

            public void SetIds(Guid id1, Guid id2)
            {
                RequireCommentId = id1;
                UserId = id2;
            }
        }

        class RequireCommentRoleForApi : ILinksForApi
        {
            public string Col1 => "RequireComment";
            public string Col2 => "Role";
            public Guid RequireCommentId { get; set; }
            public Guid RoleId { get; set; }

            public void SetIds(Guid id1, Guid id2)
            {
                RequireCommentId = id1;
                RoleId = id2;
            }
        }

        /// <summary>
        /// Resolved once through the service locator and used only to open a database in
        /// ReadLinksForApi.
        /// </summary>
        readonly IDatabaseEngineRegistry _registry;

        public CredentialObjectForApiHelper()
        {
            _registry = Service.Get<IDatabaseEngineRegistry>();
        }

        public CredentialObjectForApi ReadFullTreeForApi(Guid userId)
        {
            using (var scope = new DataScope())
            {
                // Single loads the user so its effective roles can filter access rows and
                // require-comment links.
                var user = scope.Repository.Single<M.IUser>(userId);


                var credData = scope.Repository.Linq<M.ICredential>().Select(CredentialObjectForApi.FromCredentialModel).ToList();
                var groupData = scope.Repository.Linq<M.ICredentialGroup>().Select(CredentialObjectForApi.FromCredentialGroupModel).ToList();
                var customFields = scope.Repository.Linq<M.ICustomField>().Where(m => m.CredentialObject != null)
                    .Select(CustomFieldForApi.FromModel).ToList();
                // File bytes keyed by data row id, loaded for every data row so ToPair can look
                // them up.
                var fileData = scope.Repository.Linq<M.IFileAttachmentData>()
                    .ToDictionary(m => m.Id, m => m.FileData);
                var fileAttachments = scope.Repository.Linq<M.IFileAttachment>()
                    .Where(m => m.CredentialObject != null && m.FileAttachmentData != null)
                    .Select(FileAttachmentForApi.FromModel).ToList();
                var tags = scope.Repository.Linq<M.ITag>().ToDictionary(m => m.Id, m => m.Name);
                // Tag links come from raw SQL in a separate scope, not from the repository.
                var tagLinks = ReadLinksForApi<TagCredObjForApi>();

                var roleIds = new HashSet<Guid>(user.GetEffectiveRoles<M.IRole>().Select(m => m.Id).ToList());

                // The first Where filters out null references; after ToList the second Where runs
                // in memory and keeps a row only if it names this user or one of the user's
                // effective roles.
                var accessRows = scope.Repository.Linq<M.IAccessRow>().Where(m => m.CredentialObject != null && m.PermissionSet != null)
                    .ToList().Where(m => (m.User != null && m.User.Id == userId) || (m.Role != null && roleIds.Contains(m.Role.Id)))
                    .Select(AccessRowForApi.FromModel).ToList();
                // Permission sets are keyed by Id for the join in DoPopulateOtherFields; a
                // duplicate id would make ToDictionary throw.
                var permissionSets = scope.Repository.Linq<M.IPermissionSet>().Select(PermissionSetForApi.FromModel).ToList().ToDictionary(m => m.Id);
                var userReqs = ReadLinksForApi<RequireCommentUserForApi>();
                // Ids of require-comment rows linked directly to this user.
                var userReqIds = new HashSet<Guid>(userReqs.Where(m => m.UserId == userId).Select(m => m.RequireCommentId).ToList());
                var roleReqs = ReadLinksForApi<RequireCommentRoleForApi>();
                // Ids of require-comment rows linked to any of the user's effective roles; a row
                // qualifies through either set.
                var roleReqIds = new HashSet<Guid>(roleReqs.Where(m => roleIds.Contains(m.RoleId)).Select(m => m.RequireCommentId).ToList());
                var requireComments = scope.Repository.Linq<M.IRequireComment>().Where(m => m.CredentialObject != null && m.CommentTrigger != null)
                    .ToList().Where(m => userReqIds.Contains(m.Id) || roleReqIds.Contains(m.Id))
                    .Select(RequireCommentForApi.FromModel).ToList();
                var commentTriggers = scope.Repository.Linq<M.ICommentTrigger>().Select(CommentTriggerForApi.FromModel).ToList();
                var commentTriggersMap = commentTriggers.ToDictionary(m => m.Id);


                // create maps of folders and their children folders and credential headers
                var credsTree = ToTree(credData);
                // The root lookup below throws if no group is filed under Guid.Empty.
                var groupsTree = ToTree(groupData);

                // take the one root group listed
                var rootGroup = groupsTree[Guid.Empty][0];

                // turn the root into a tree with credentials and groups populated for all children
                // and get the maximum number of group levels
                var numGroupLevels = PopulateChildrenAndCredentials(rootGroup, credsTree, groupsTree);

                // collect the non-child properties for each credential and header
                var info = new TreeInfo
                {
                    CustomFieldsMap = ToTree(customFields),
                    FileAttachmentsMap = ToTree(fileAttachments),
                    FileAttachmentData = fileData,
                    TagLinksMap = ToTree(tagLinks),
                    Tags = tags,
                    AccessRowsMap = ToTree(accessRows),
                    PermissionSets = permissionSets,
                    RequireCommentsMap = ToTree(requireComments),
                    CommentTriggers = commentTriggersMap
                };

                // levelCounts has one slot per group level, which CascadeActions needs to lay out
                // groupsByLevel.
                var levelCounts = PopulateOtherFields(rootGroup, info, numGroupLevels);

                // cascade permissions, comments, and folder view options
                var numGroups = groupData.Count;
                // numGroups counts all group rows read and sizes the array that CascadeActions
                // fills level by level.
                var groupsByLevel = CascadeActions(rootGroup, numGroups, levelCounts);

                // Must run after CascadeActions, since it walks the level-ordered array that call
                // produced.
                SetGroupVisibility(groupsByLevel);

                // remove non visible credentials and groups
                RemoveNonVisible(rootGroup);

                // The root is returned whatever its own IsVisibleGroup; only its descendants are
                // pruned.
                return rootGroup;
            }
        }

        int PopulateChildrenAndCredentials(CredentialObjectForApi credObj, GuidListMap<CredentialObjectForApi> credsTree, GuidListMap<CredentialObjectForApi> groupsTree)
        {
            // The recursion returns the deepest level index, so adding one gives the level count;
            // a root with a child and a grandchild reaches depth 2 and returns 3.
            return DoPopulateChildrenAndCredentials(credObj, credsTree, groupsTree, 0) + 1;
        }

        int DoPopulateChildrenAndCredentials(CredentialObjectForApi credObj, GuidListMap<CredentialObjectForApi> credsTree, GuidListMap<CredentialObjectForApi> groupsTree, int level)
        {
            // Assigns the list stored in the map itself, or a new empty list when the object has
            // none.
            credObj.Credentials = credsTree.GetList(credObj.Id);

            credObj.Children = groupsTree.GetList(credObj.Id);

            var numLevels = level;

            foreach (var child in credObj.Children)
            {
                // Only groups recurse here; credentials are leaves and get no children of their
                // own.
                var childLevels = DoPopulateChildrenAndCredentials(child, credsTree, groupsTree, level + 1);

                numLevels = Math.Max(numLevels, childLevels);
            }

            return numLevels;
        }

        // takes in the root credObject, all data, and the number of group levels
        // returns an array of counts of the number of groups at each level of the tree
        int[] PopulateOtherFields(CredentialObjectForApi credObj, TreeInfo info, int numGroupLevels)
        {
            // Indices run from 0 to numGroupLevels - 1, matching the depth counted by
            // PopulateChildrenAndCredentials.
            var levelCounts = new int[numGroupLevels];
            DoPopulateOtherFields(credObj, info, levelCounts, 0);
            return levelCounts;
        }

        void DoPopulateOtherFields(CredentialObjectForApi credObj, TreeInfo info, int[] levelCounts, int level)
        {
            var custom = info.CustomFieldsMap.GetList(credObj.Id);
            credObj.CustomApplicationFields = custom.Where(m => m.IsAppField).Select(m => m.ToPair()).ToList();
            credObj.CustomUserFields = custom.Where(m => m.IsUserField).Select(m => m.ToPair()).ToList();

            credObj.FileAttachments = info.FileAttachmentsMap.GetList(credObj.Id).Select(m => m.ToPair(info.FileAttachmentData)).ToList();

            credObj.Tags = info.TagLinksMap.GetJoinList(credObj.Id, info.Tags);
            // OR-merges every permission set reachable through this object's access rows; an
            // object with none gets a default set.
            credObj.PermissionSet = info.AccessRowsMap.GetJoinListAggregate(credObj.Id, info.PermissionSets, PermissionSetForApi.Or);
            credObj.CommentTrigger = info.RequireCommentsMap.GetJoinListAggregate(credObj.Id, info.CommentTriggers, CommentTriggerForApi.Or);

            // Only groups are counted, so credentials are visited with a null levelCounts, which
            // is never indexed on that branch.
            if (!credObj.IsCredential)
            {
                levelCounts[level]++;
                foreach(var child in credObj.Credentials)
                {
                    DoPopulateOtherFields(child, info, null, 0);
                }
                foreach (var child in credObj.Children)
                {
                    DoPopulateOtherFields(child, info, levelCounts, level+1);
                }
            }
        }

        // does a depth first search (cascade) to assign the appropriate permissions and triggers and view options
        // also populates groupsByLevel with lists of groups at each level
        // groupsByLevel must be of array size numGroups (number of groups)
        // levelIndices must be of array size numLevels
        CredentialObjectForApi[] CascadeActions(CredentialObjectForApi credObj, int numGroups, int[] levelCounts)
        {
            var groupsByLevel = new CredentialObjectForApi[numGroups];
            var numLevels = levelCounts.Length;
            var startIndices = new int[numLevels];

            // Prefix sums give each level's first slot; levelCounts [1, 2, 3] gives startIndices
            // [0, 1, 3], so level-2 groups fill slots 3, 4 and 5.
            for (var i = 1; i < numLevels; i++)
            {
                startIndices[i] = startIndices[i - 1] + levelCounts[i - 1];
            }

            // The root's parent values are default-constructed objects.
            DoCascadeActions(credObj, new PermissionSetForApi(), new CommentTriggerForApi(), groupsByLevel, startIndices, 0);

            return groupsByLevel;
        }

        void DoCascadeActions(CredentialObjectForApi credObj, PermissionSetForApi parentSet, CommentTriggerForApi parentTrigger, CredentialObjectForApi[] groupsByLevel, int[] levelIndices, int level)
        {
            // A blocked object keeps only its own set and trigger, but its children still inherit
            // from whatever it ends up with.
            if (!credObj.InheritanceBlocked)
            {
                credObj.PermissionSet = PermissionSetForApi.Or(credObj.PermissionSet, parentSet);
                credObj.CommentTrigger = CommentTriggerForApi.Or(credObj.CommentTrigger, parentTrigger);
            }

            if (!credObj.IsCredential)
            {
                // Taken from the parent's merged set even when this group blocks inheritance.
                credObj.ParentViewFolders = parentSet.ViewFolders;

                // The post-increment writes to the next free slot in this level's block and
                // advances it, so each level's groups stay contiguous.
                groupsByLevel[levelIndices[level]++] = credObj;

                foreach (var child in credObj.Credentials)
                {
                    // Credentials take the else branch and never touch the array or indices, so
                    // null is passed.
                    DoCascadeActions(child, credObj.PermissionSet, credObj.CommentTrigger, null, null, 0);
                }

                foreach (var child in credObj.Children)
                {
                    DoCascadeActions(child, credObj.PermissionSet, credObj.CommentTrigger, groupsByLevel, levelIndices, level + 1);
                }
            }
            else
            {
                // Credentials record which entry names their parent's merged set lets them view.
                credObj.ParentViewEntryNames = parentSet.ViewEntryNames;
            }
        }

        void SetGroupVisibility(CredentialObjectForApi[] groupsByLevel)
        {
            var numLevels = groupsByLevel.Length;
            // Walking backwards handles deeper levels first, so every group's descendants already
            // have IsVisibleGroup set when the group itself is computed.
            for (var i = numLevels-1; i > -1; i--)
            {
                var group = groupsByLevel[i];
                group.IsVisibleGroup = group.ComputeIsVisibleGroupAfterDescendants();
            }
        }

        void RemoveNonVisible(CredentialObjectForApi credObj)
        {
            // Credentials are filtered by their own IsVisibleCredential; recursion then continues
            // only into the group children that remain.
            credObj.Credentials = credObj.Credentials.Where(m => m.IsVisibleCredential).ToList();

            credObj.Children = credObj.Children.Where(m => m.IsVisibleGroup).ToList();
            credObj.Children.ForEach(RemoveNonVisible);
        }

        GuidListMap<T> ToTree<T>(List<T> items) where T : class, IHasCredentialObject
        {
            // Items are grouped by CredentialObjectId, keeping input order within each list; empty
            // input gives an empty map.
            var ret = new GuidListMap<T>();

            foreach (var item in items)
            {
                var key = item.CredentialObjectId;
                List<T> list;
                if (ret.TryGetValue(key, out list))
                {
                    list.Add(item);
                }
                else
                {
                    ret.Add(key, new List<T> { item });
                }
            }

            return ret;
        }

        List<T> ReadLinksForApi<T>() where T : class, ILinksForApi, new()
        {
            // Opens its own DataScope and a database from the default engine, so it runs
            // independently of the caller's scope.
            using (new DataScope())
            using (var db = _registry.DefaultEngine.CreateDatabase())
            using (var cmd = db.CreateCommand())
            {
                // A throwaway T is built only to read the Col1 and Col2 names, which are constants
                // in the link classes.
                var tmp = new T();
                var tableName = db.QuoteTable(new MetaTableName(null, tmp.Col1 + tmp.Col2));

                var col1 = db.QuoteColumn(tmp.Col1 + "Id");
                var col2 = db.QuoteColumn(tmp.Col2 + "Id");

                // Rows with a null in either column are excluded so that GetGuid below always
                // reads a value.
                cmd.CommandText = $"select {col1}, {col2} from {tableName} where {col1} is not null and {col2} is not null";

                using (var reader = cmd.ExecuteReader())
                {
                    var links = new List<T>();
                    while (reader.Read())
                    {
                        var link = new T();
                        // Column 0 is col1 and column 1 is col2, matching the id1 and id2 order
                        // SetIds expects.
                        var col1Id = reader.GetGuid(0);
                        var col2Id = reader.GetGuid(1);

                        link.SetIds(col1Id,col2Id);
                        links.Add(link);
                    }
                    return links;
                }
            }
        }
    }
}
