/*
 * Assembles credential objects for the API into a tree of groups and credentials, then fills in
 * each node's fields. ToTree groups flat lists by their owning credential object id, and
 * ReadLinksForApi reads link tables into lists; both are joined to the tree by id. The expected
 * order is PopulateChildrenAndCredentials, then PopulateOtherFields, then CascadeActions. The
 * first links children and credentials and yields the number of group levels. The second fills
 * fields and counts groups per level. The third pushes permission sets and comment triggers down
 * the tree and returns every group ordered by level; the level count and per-level counts carry
 * state between these steps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using MelveTec;
using BeltaTor;
using Pleasant.Logging;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using SelviTia;

namespace BelriZo.Business.Api
{
    public class CredentialObjectForApiHelper
    {
        // So we can easily find performance related logs
        private static readonly ILog PerformanceLogger = LogManager.GetLogger("PerformanceLogger");

        // A class providing storage native for the tree information when compiling the data.
        private class TreeInfo
        {
            /// <summary>
            /// The maps named Map are keyed by the id of the owning credential object, as ToTree
            /// builds them. The plain dictionaries are keyed by the foreign id those entries point
            /// at, so a node's tags, permission sets, comment triggers and attachment bytes each
            /// take two lookups.
            /// </summary>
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

        // Much used pattern of Dictionary<Guid, List<T>>.
        private class GuidListMap<T> : Dictionary<Guid, List<T>> where T : class, IHasCredentialObject
        {
            /// <summary>
            /// An unknown key or a null entry gives a fresh empty list, so callers can iterate
            /// without checks. That list is not stored, so adding to it leaves the map unchanged.
            /// </summary>
            public List<T> GetList(Guid key)
            {
                List<T> value;
                if (this.TryGetValue(key, out value) && value != null)
                    return value;
                return new List<T>();
            }

            /// <summary>
            /// Maps each entry under the key to the value its ForeignId points at in joinMap. Every
            /// ForeignId must be a key of joinMap, or the indexer throws KeyNotFoundException. An
            /// unknown key gives an empty list.
            /// </summary>
            public List<U> GetJoinList<U>(Guid key, Dictionary<Guid, U> joinMap) where U : class
            {
                return GetList(key).Select(m => joinMap[m.ForeignId]).ToList();
            }

            /// <summary>
            /// Folds the joined values starting from a newly constructed U, so a key with no
            /// entries yields a default U, not null. With targets A and B the result is
            /// aggregate(aggregate(new U(), A), B).
            /// </summary>
            public U GetJoinListAggregate<U>(Guid key, Dictionary<Guid, U> joinMap, Func<U, U, U> aggregate)
                where U : class, new()
            {
                return GetJoinList<U>(key, joinMap).Aggregate(new U(), aggregate);
            }
        }

        // Because these two are not represented uniquely in the Identity webservice, they needed their own transfer
        // objects.
        private class CustomFieldForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }

            // These are potentially still encrypted and need to be decrypted!
            public string Name { get; set; }
            public string Value { get; set; }

            public CustomFieldType FieldType { get; set; }

            /// <summary>
            /// Always Guid.Empty, because custom fields carry their name and value inline and have
            /// no joined table to point into.
            /// </summary>
            public Guid ForeignId
            {
                get { return Guid.Empty; }
            }

            /// <summary>
            /// Returned as an expression tree rather than a compiled delegate, so a LINQ query
            /// provider can translate the projection instead of running it in memory.
            /// </summary>
            public static System.Linq.Expressions.Expression<Func<ICustomField, CustomFieldForApi>> Serializer
            {
                get
                {
                    return model => new CustomFieldForApi()
                    {
                        CredentialObjectId = model.CredentialObject.Id,
                        Name = model.Name,
                        Value = model.Value,
                        FieldType = model.FieldType
                    };
                }
            }

            /// <summary>
            /// Fields of any other type fail both IsAppField and IsUserField, so
            /// DoPopulateOtherFields drops them.
            /// </summary>
            public bool IsAppField
            {
                get { return this.FieldType == CustomFieldType.CustomApplicationField; }
            }

            public bool IsUserField
            {
                get { return this.FieldType == CustomFieldType.CustomUserField; }
            }

            public KeyValuePair<string, string> ToPair()
            {
                return new KeyValuePair<string, string>(Name, Value);
            }
        }

        private class FileAttachmentForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }

            public string FileName { get; set; }
            /// <summary>
            /// Holds the id of the attached data row, which later keys the FileAttachmentData
            /// dictionary.
            /// </summary>
            public Guid ForeignId { get; set; }

            public static System.Linq.Expressions.Expression<Func<IFileAttachment, FileAttachmentForApi>> Serializer
            {
                get
                {
                    return model => new FileAttachmentForApi()
                    {
                        CredentialObjectId = model.CredentialObject.Id,
                        FileName = model.FileName,
                        ForeignId = model.FileAttachmentData.Id
                    };
                }
            }

            /// <summary>
            /// Fetches the bytes by ForeignId; if fileDataMap has no entry for it, the lookup
            /// throws KeyNotFoundException.
            /// </summary>
            public KeyValuePair<string, byte[]> ToPair(Dictionary<Guid, byte[]> fileDataMap)
            {
                return new KeyValuePair<string, byte[]>(FileName, fileDataMap[ForeignId]);
            }
        }

        private class AccessRowForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            public Guid ForeignId { get; set; }

            /// <summary>
            /// ForeignId takes the permission set id, so AccessRowsMap joins into the
            /// PermissionSets dictionary.
            /// </summary>
            public static System.Linq.Expressions.Expression<Func<IAccessRow, AccessRowForApi>> Serializer
            {
                get
                {
                    return model => new AccessRowForApi()
                    {
                        CredentialObjectId = model.CredentialObject.Id,
                        ForeignId = model.PermissionSet.Id
                    };
                }
            }
        }

        private class RequireCommentForApi : IHasCredentialObject
        {
            public Guid CredentialObjectId { get; set; }
            public Guid ForeignId { get; set; }

            /// <summary>
            /// ForeignId takes the comment trigger id, so RequireCommentsMap joins into the
            /// CommentTriggers dictionary.
            /// </summary>
            public static System.Linq.Expressions.Expression<Func<IRequireComment, RequireCommentForApi>> Serializer
            {
                get
                {
                    return model => new RequireCommentForApi()
                    {
                        CredentialObjectId = model.CredentialObject.Id,
                        ForeignId = model.CommentTrigger.Id
                    };
                }
            }
        }

        // Because these are many - to - many join tables.
        interface ILinksForApi
        {
            /// <summary>
            /// ReadLinksForApi builds both the link table name and its id columns from Col1 and
            /// Col2, and SetIds receives the Col1 id first. For TagCredObjForApi this gives table
            /// TagCredentialObject with columns TagId and CredentialObjectId.
            /// </summary>
            string Col1 { get; }
            string Col2 { get; }
            void SetIds(Guid id1, Guid id2);
        }

        private class TagCredObjForApi : ILinksForApi, IHasCredentialObject
        {
            public string Col1 { get { return "Tag"; } }
            public string Col2 { get { return "CredentialObject"; } }

            public Guid ForeignId { get; set; }
            public Guid CredentialObjectId { get; set; }

            /// <summary>
            /// The tag id arrives first because Col1 is Tag. It becomes the ForeignId that joins
            /// into the Tags dictionary, and the second id is the owning credential object.
            /// </summary>
            public void SetIds(Guid id1, Guid id2)
            {
                ForeignId = id1;
                CredentialObjectId = id2;
            }
        }

        private class RequireCommentUserForApi : ILinksForApi
        {
            public string Col1 { get { return "RequireComment"; } }
            public string Col2 { get { return "User"; } }

            public Guid RequireCommentId { get; set; }
            public Guid UserId { get; set; }

            public void SetIds(Guid id1, Guid id2)
            {
                RequireCommentId = id1;
                UserId = id2;
            }
        }

        private class RequireCommentRoleForApi : ILinksForApi
        {
            public string Col1 { get { return "RequireComment"; } }
            public string Col2 { get { return "Role"; } }

            public Guid RequireCommentId { get; set; }
            public Guid RoleId { get; set; }

            public void SetIds(Guid id1, Guid id2)
            {
                RequireCommentId = id1;
                RoleId = id2;
            }
        }


        /// <summary>
        /// Adds one to the deepest descendant level, so the result counts levels including the
        /// root. A root whose children have children gives 2 + 1 = 3; a root alone gives 1. This
        /// value sizes the level array in PopulateOtherFields.
        /// </summary>
        private int PopulateChildrenAndCredentials(CredentialObjectForApi credObj,
            GuidListMap<CredentialObjectForApi> credsTree,
            GuidListMap<CredentialObjectForApi> groupsTree)
        {
            return DoPopulateChildrenAndCredentials(credObj, credsTree, groupsTree, 0) + 1;
        }

        // Returns the number of levels of decendent nodes, i.e. the depth of the tree
        private int DoPopulateChildrenAndCredentials(CredentialObjectForApi credObj, GuidListMap<CredentialObjectForApi> credsTree, GuidListMap<CredentialObjectForApi> groupsTree, int level)
        {
            // Both lists come from maps keyed by parent id. GetList gives childless nodes empty
            // lists rather than null, which lets the later recursions iterate without checks.
            credObj.Credentials = credsTree.GetList(credObj.Id);
            credObj.Children = groupsTree.GetList(credObj.Id);

            // Starts from the current level, so a leaf group reports its own level and each parent
            // reports the deepest level found below it.
            int max = level;
            foreach (var childNode in credObj.Children)
            {
                int nextLevel = DoPopulateChildrenAndCredentials(childNode, credsTree, groupsTree, level + 1);
                max = Math.Max(max, nextLevel);
            }
            return max;
        }

        private int[] PopulateOtherFields(
            CredentialObjectForApi credObj,
            TreeInfo info,
            int numGroupLevels)
        {
            // One counter per group level. numGroupLevels must be at least the depth from
            // PopulateChildrenAndCredentials, or levelCounts[level] goes out of range.
            int[] levelCounts = new int[numGroupLevels];
            DoPopulateOtherFields(credObj, info, levelCounts, 0);
            return levelCounts;
        }

        private void DoPopulateOtherFields(CredentialObjectForApi credObj, TreeInfo info, int[] levelCounts, int level)
        {
            var credList = info.CustomFieldsMap.GetList(credObj.Id);

            credObj.CustomApplicationFields = credList.Where(m => m.IsAppField).Select(m => m.ToPair()).ToList();
            credObj.CustomUserFields = credList.Where(m => m.IsUserField).Select(m => m.ToPair()).ToList();
            credObj.FileAttachments = info.FileAttachmentsMap.GetList(credObj.Id).Select(m => m.ToPair(info.FileAttachmentData)).ToList();

            credObj.Tags = info.TagLinksMap.GetJoinList(credObj.Id, info.Tags);

            // An object linked to several permission sets or comment triggers gets their Or
            // combination, and one linked to none gets a default-constructed value.
            credObj.PermissionSet = info.AccessRowsMap.GetJoinListAggregate(credObj.Id, info.PermissionSets, PermissionSetForApi.Or);
            credObj.CommentTrigger = info.RequireCommentsMap.GetJoinListAggregate(credObj.Id, info.CommentTriggers, CommentTriggerForApi.Or);

            // Only groups are counted and recursed. Credentials are visited with a null level
            // array, which is never touched because they skip this branch.
            if (!credObj.IsCredential)
            {
                levelCounts[level]++;
                foreach (var credential in credObj.Credentials)
                {
                    DoPopulateOtherFields(credential, info, null, 0);
                }
                foreach (var child in credObj.Children)
                {
                    DoPopulateOtherFields(child, info, levelCounts, level + 1);
                }
            }
        }

        /// <summary>
        /// numGroups must equal the sum of levelCounts so that every group gets exactly one slot.
        /// </summary>
        private CredentialObjectForApi[] CascadeActions(
            CredentialObjectForApi credObj,
            int numGroups,
            int[] levelCounts)
        {
            // Array of groups sorted by level
            var groupsByLevel = new CredentialObjectForApi[numGroups];

            // levelIndices[i] is the index into groupsByLevel where a group of level i should be.
            int numberOfLevels = levelCounts.Length;
            var levelIndices = new int[numberOfLevels];
            // Turns counts into starting offsets as a running sum. Counts {1, 3, 5} give offsets
            // {0, 1, 4}, so the root goes to slot 0, level-1 groups to slots 1 to 3 and level-2
            // groups to slots 4 to 8.
            for (int i = 1; i < numberOfLevels; i++)
            {
                levelIndices[i] = levelIndices[i - 1] + levelCounts[i - 1];
            }

            // Begin tree recursion
            var parentSet = new PermissionSetForApi();
            // The root's parent values are default-constructed, so after the Or the root keeps
            // only its own set and trigger.
            var parentCommentTrigger = new CommentTriggerForApi();

            DoCascadeActions(credObj, parentSet, parentCommentTrigger, groupsByLevel, levelIndices, 0);
            return groupsByLevel;
        }

        private void DoCascadeActions(
            CredentialObjectForApi credObj,
            PermissionSetForApi parentSet,
            CommentTriggerForApi parentTrigger,
            CredentialObjectForApi[] groupsByLevel,
            int[] levelIndices,
            int level)
        {
            // A blocked node keeps only its own set and trigger. Its descendants still inherit
            // this node's result, since they receive credObj.PermissionSet after this step.
            if (!credObj.InheritanceBlocked)
            {
                credObj.PermissionSet = PermissionSetForApi.Or(credObj.PermissionSet, parentSet);
                credObj.CommentTrigger = CommentTriggerForApi.Or(credObj.CommentTrigger, parentTrigger);
            }

            // For a group, the post-increment claims the next free slot of its level and advances
            // it, so groups of one level appear in depth-first visit order. ParentViewFolders
            // takes the parent's already cascaded set.
            if (!credObj.IsCredential)
            {
                // IsCredential == false means that this credObj is a group.
                credObj.ParentViewFolders = parentSet.ViewFolders;

                // Place this entry in the list of credentials in the level-order we're fetching them. This list is 
                // already sorted.
                groupsByLevel[levelIndices[level]++] = credObj;

                // Populate action flags of our descendants
                foreach (var credential in credObj.Credentials)
                {
                    // Credentials get this group's cascaded values along with null arrays and
                    // level 0. Those arrays are never read, because credentials take the else
                    // branch.
                    DoCascadeActions(credential,
                        credObj.PermissionSet,
                        credObj.CommentTrigger,
                        null, null,
                        0);
                }

                // Populate action flags of our descendants
                foreach (var child in credObj.Children)
                {
                    // Children run after this node's PermissionSet has been combined, so
                    // inheritance accumulates from the root downward.
                    DoCascadeActions(child,
                        credObj.PermissionSet,
                        credObj.CommentTrigger,
                        groupsByLevel,
                        levelIndices,
                        level + 1);
                }
            }
            else
            {
                // Credentials record the parent group's ViewEntryNames as they stand after
                // cascading.
                credObj.ParentViewEntryNames = parentSet.ViewEntryNames;
            }
        }

        // Constructs a GuidListMap from a list of objects based on its CredentialObjectId
        private GuidListMap<T> ToTree<T>(List<T> items)
            where T : class, IHasCredentialObject
        {
            // Items keep their input order within each list. Ids with no items get no key, and
            // GetList turns such ids into empty lists.
            var tree = new GuidListMap<T>();
            foreach (var item in items)
            {
                Guid credObjId = item.CredentialObjectId;
                List<T> value;
                // The first item for an id creates its list, and later items with the same id are
                // appended to it.
                if (tree.TryGetValue(credObjId, out value))
                {
                    value.Add(item);
                }
                else
                {
                    tree.Add(credObjId, new List<T> { item });
                }
            }
            return tree;
        }

        /// <summary>
        /// Reads every row of the link table named by T's Col1 and Col2 and returns one T per row,
        /// in reader order.
        /// </summary>
        private List<T> ReadLinksForApi<T>(DatabaseEngine engine) where T : class, ILinksForApi, new()
        {
            using (Database schema = engine.CreateDatabase())
            using (EnhancedCommand command = schema.CreateCommand())
            {
                T innerMost = new T();
                string dbTableLinkName = schema.QuoteTable(new MetaTableName(null, innerMost.Col1 + innerMost.Col2));
                string dbCol1 = schema.QuoteColumn(innerMost.Col1 + "Id");
                string dbCol2 = schema.QuoteColumn(innerMost.Col2 + "Id");

                // Rows with either id null are excluded in SQL, so GetGuid below never meets a
                // DBNull value. The names come only from T's fixed Col1 and Col2 strings, quoted
                // by the schema.
                command.CommandText = string.Format("select {0}, {1} from {2} where {0} is not null and {1} is not null",
                    dbCol1, dbCol2, dbTableLinkName);

                using (DbDataReader reader = command.ExecuteReader())
                {
                    List<T> results = new List<T>();
                    while (reader.Read())
                    {
                        T m = new T();
                        Guid credObjId = reader.GetGuid(0);
                        Guid foreignId = reader.GetGuid(1);
                        // Column order follows Col1 then Col2, so the first id is the Col1 id,
                        // which is the tag id for tag links. SetIds decides which property each id
                        // lands in.
                        m.SetIds(credObjId, foreignId);
                        results.Add(m);
                    }
                    return results;
                }
            }
        }
    }
}
