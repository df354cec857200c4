/*
 * Reads credential groups from the data store into business-layer tree objects, and syncs the root
 * group's custom application fields with a supplied group. Each read opens a DataScope and picks
 * the starting group: the root when the id is null, otherwise a lookup by id. It then converts
 * that group with CredentialGroup.FromDataModel. The full-tree reads run several extra fetch
 * queries whose results are thrown away, so related collections are already in the session before
 * conversion. They then build the tree through CreateCredentialObject, which attaches each object
 * to its parent group through a shared dictionary keyed by Id.
 */
using MelveTec;
using Pleasant.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using NHibernate.Linq;
using SelviTia.Support;
using BelriZo.Business.Data;
using NLog;
using BelriZo.Licensing;
using BelriZo.Business.AccessVerification;
using Pleasant;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        /// <summary>
        /// Matches fields by name only, so a field that exists on both sides keeps its old value.
        /// Missing names are added and names absent from the source are removed. Returns true and
        /// saves the root only when something was added or removed.
        /// </summary>
        private static bool UpdateRootCustomApplicationFields(ICredentialGroup root, CredentialGroup sourceCredentialGroup)
        {
            using (var dataScope = new DataScope())
            {
                var newCustomApplicationFieldList = sourceCredentialGroup.CustomApplicationFields.ToList();
                // ToDictionary throws ArgumentException if two fields share a name, on either the
                // source side or the root side.
                var newCustomApplicationFieldDictionary = newCustomApplicationFieldList.ToDictionary(caf => caf.Name, caf => caf.Value);
                var oldCustomApplicationFieldsList = root.CustomFields.Where(cf => cf.FieldType == CustomFieldType.CustomApplicationField).ToList();
                var oldCustomApplicationFieldDictionary = oldCustomApplicationFieldsList.ToDictionary(caf => caf.Name, caf => caf.Value);
                var changed = false;
                foreach (var newCustomApplicationField in newCustomApplicationFieldList)
                {
                    string newFieldValue;
                    if (!oldCustomApplicationFieldDictionary.TryGetValue(newCustomApplicationField.Name, out newFieldValue))
                    {
                        var customApplicationField = dataScope.Repository.New<ICustomField>();
                        customApplicationField.Name = newCustomApplicationField.Name;
                        customApplicationField.Value = newCustomApplicationField.Value;
                        customApplicationField.FieldType = CustomFieldType.CustomApplicationField;
                        root.CustomFields.Add(customApplicationField);
                        changed = true;
                    }
                }
                // Enumerates the copied list rather than root.CustomFields, so removing from
                // root.CustomFields inside the loop does not alter the sequence being walked.
                foreach (var oldCustomApplicationField in oldCustomApplicationFieldsList)
                {
                    string oldFieldValue;
                    if (!newCustomApplicationFieldDictionary.TryGetValue(oldCustomApplicationField.Name, out oldFieldValue))
                    {
                        // Icon fields are named "CustomIcon:" followed by a Guid. new Guid throws
                        // FormatException when the rest of the name is not a valid Guid. ToString
                        // yields the default hyphenated form, which is compared with the stored
                        // CustomIconId values.
                        if (oldCustomApplicationField.Name.StartsWith("CustomIcon:", StringComparison.Ordinal))
                        {
                            var shortPrefixLength = "CustomIcon:".Length;
                            var iconIdString = oldCustomApplicationField.Name.Substring(shortPrefixLength);
                            var iconIdGuid = new Guid(iconIdString);
                            var iconIdEncodedBytes = iconIdGuid.ToString();
                            // Loads every CustomIconId field and filters by value in memory, so an
                            // icon counts as in use if any credential object anywhere refers to
                            // it.
                            var customFieldsQuery = dataScope.Repository.Linq<ICustomField>().Where(caf => caf.Name == "CustomIconId").ToList();
                            var iconCustomFields = customFieldsQuery.Where(caf => caf.Value == iconIdEncodedBytes).ToList();
                            if (iconCustomFields.Any())
                            {
                                // The message lists each owner's full path, joined by ", ".
                                // Throwing here skips the save below, so additions made in the
                                // first loop are not flushed by this method.
                                var usedByCredentialObjects = iconCustomFields.Select(caf => caf.CredentialObject.Self.FullPath).StringJoin(", ");
                                throw new BLFaultExceptionAccessDenied("Access denied. Icon cannot be removed if it is in use. Uses: " + usedByCredentialObjects);
                            }
                        }
                        root.CustomFields.Remove(oldCustomApplicationField);
                        changed = true;
                    }
                }
                if (changed)
                {
                    dataScope.Repository.SaveAndFlush(root);
                }

                return changed;
            }
        }

        /// <summary>
        /// A recurseLevel of -1 together with a null id selects the whole tree from the root. In
        /// that case all groups and credentials are preloaded first.
        /// </summary>
        private CredentialGroup DoReadCredentialGroup(BelriZoDataContext dataContext, Guid? credentialGroupId, int recurseLevel)
        {
            using (var dataScope = new DataScope())
            {
                var user = dataContext.CurrentUser;
                // The six queries only load children, credentials, custom fields and access rows
                // into the session so the conversion below does not fetch them one object at a
                // time; their results are discarded.
                if (recurseLevel == -1 && (credentialGroupId == null))
                {
                    dataScope.Repository.Linq<ICredentialGroup>().FetchMany(g => g.Children).ToList();
                    dataScope.Repository.Linq<ICredentialGroup>().FetchMany(g => g.Credentials).ToList();
                    dataScope.Repository.Linq<ICredentialGroup>().FetchMany(g => g.CustomFields).ToList();
                    dataScope.Repository.Linq<ICredential>().FetchMany(c => c.CustomFields).ToList();
                    dataScope.Repository.Linq<ICredentialGroup>().FetchMany(g => g.AccessRows).ToList();
                    dataScope.Repository.Linq<ICredential>().FetchMany(c => c.AccessRows).ToList();
                }
                ICredentialGroup dataModelRootGroup;
                if (credentialGroupId == null)
                {
                    dataModelRootGroup = Data.CredentialGroup.GetRootGroup();
                }
                else
                {
                    dataModelRootGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(credentialGroupId);
                    if (dataModelRootGroup == null)
                    {
                        // An id that matches no group is reported as an invalid argument, not as a
                        // null result.
                        throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                    }
                }
                const RetrieveGroupFlags retrieveRootGroupFlags =
                    RetrieveGroupFlags.RetrieveChildren |
                    RetrieveGroupFlags.RetrieveCredentials;
                // Children and credentials are included, and recurseLevel is passed through
                // unchanged to limit how deep FromDataModel descends.
                var rootGroup = CredentialGroup.FromDataModel(dataModelRootGroup, user, retrieveRootGroupFlags, recurseLevel);
                return rootGroup;
            }
        }

        /// <summary>
        /// Reads a single group with Default flags and recurse level 0. The ViewFolders permission
        /// is checked only when an explicit id is given; the root branch skips that check.
        /// </summary>
        private CredentialGroup DoReadCredentialGroupIgnoreChildren(BelriZoDataContext dataContext, Guid? credentialGroupId)
        {
            using (var dataScope = new DataScope())
            {
                var user = dataContext.CurrentUser;
                ICredentialGroup dataModelRootGroup;
                if (credentialGroupId == null)
                {
                    dataModelRootGroup = Data.CredentialGroup.GetRootGroup();
                }
                else
                {
                    dataModelRootGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(credentialGroupId);
                    if (dataModelRootGroup == null)
                    {
                        throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                    }
                    if (!_accessVerifier.UserHasPermissionOnObject(user, dataModelRootGroup.Id, p => p.ViewFolders))
                    {
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName + "\" does not have permission to view folder");
                    }
                }
                var rootGroup = CredentialGroup.FromDataModel(dataModelRootGroup, user, RetrieveGroupFlags.Default, 0);
                return rootGroup;
            }
        }

        /// <summary>
        /// Delegates the whole tree build to CredentialObjectForApiHelper for the active user. The
        /// DataScope is held open for the duration of that call and disposed afterwards.
        /// </summary>
        public CredentialObjectForApi DoReadFullTreeForApi(BelriZoDataContext dataContext)
        {
            using (new DataScope())
            {
                var credentialObjectForApiHelper = new CredentialObjectForApiHelper();
                var rootGroup = credentialObjectForApiHelper.ReadFullTreeForApi(dataContext.ActiveUserId);
                return rootGroup;
            }
        }

        /// <summary>
        /// The main query brings credential objects with their access rows and permission sets. The
        /// following queries only preload other collections used during conversion.
        /// </summary>
        private CredentialGroup DoReadFullTree(BelriZoDataContext dataContext)
        {
            using (var dataScope = new DataScope())
            {
                var user = dataScope.Repository.Single<IUser>(dataContext.ActiveUserId);
                var query = GetCredentialObjects(dataContext).FetchMany(co => co.AccessRows).ThenFetch(ar => ar.PermissionSet).ToList();
                // NHibernate QueryBatchSize won't work if there are too many fetched entities.
                // Here are the extra fetches that are used when converting an ICredentialObject to a CredentialObject.
                GetCredentialObjects(dataContext).FetchMany(co => co.CustomFields).ToList();
                GetCredentialObjects(dataContext).FetchMany(co => co.FileAttachments).ThenFetch(a => a.FileAttachmentData).ToList();
                GetCredentialObjects(dataContext).FetchMany(co => co.Tags).ToList();
                GetCredentialObjects(dataContext).FetchMany(co => co.VisibleAncestors).ToList();
                GetCredentialObjects(dataContext).FetchMany(co => co.RequireComments).ThenFetch(rc => rc.CommentTrigger).ToList();
                // Trigger users and roles are loaded for every comment requirement in the table,
                // not only those reached by the query above.
                dataScope.Repository.Linq<IRequireComment>().FetchMany(rc => rc.TriggeringUsers).ToList();
                dataScope.Repository.Linq<IRequireComment>().FetchMany(rc => rc.TriggeringRoles).ToList();
                GetCredentialObjects(dataContext).FetchMany(co => co.Notifications).ThenFetch(rc => rc.NotificationTrigger).ToList();
                // Proxy URLs exist only on credentials, so these two fetches go through
                // GetCredentials instead of GetCredentialObjects.
                GetCredentials(dataContext).FetchMany(cred => cred.ProxyPostUrls).ToList();
                GetCredentials(dataContext).FetchMany(cred => cred.ProxyRedirectUrls).ToList();

                // Shared with CreateCredentialObject, which fills it as objects are built. It
                // ensures each object is converted once and that a parent group exists before a
                // child is attached to it.
                var credentialObjectDictionary = new Dictionary<Guid, CredentialObject>();
                CredentialGroup rootGroup = null;
                foreach (var modelCredentialObject in query)
                {
                    // Skips objects already built, either as ancestors during an earlier recursion
                    // or because a collection fetch returned the same entity in more than one row.
                    if (!credentialObjectDictionary.ContainsKey(modelCredentialObject.Id))
                    {
                        CredentialGroup possibleRootGroup;
                        CreateCredentialObject(user, modelCredentialObject, credentialObjectDictionary, out possibleRootGroup);
                        // Once the root is found it is kept, because later calls return null. If
                        // no parentless group is reached, the method returns null.
                        rootGroup = possibleRootGroup ?? rootGroup;
                    }
                }
                return rootGroup;
            }
        }

        /// <summary>
        /// Same tree build as DoReadFullTree over the offline set of objects. It preloads fewer
        /// collections: no comment requirements, notifications or proxy URLs.
        /// </summary>
        private CredentialGroup DoReadFullTreeOffline(BelriZoDataContext dataContext)
        {
            using (var dataScope = new DataScope())
            {
                var user = dataScope.Repository.Single<IUser>(dataContext.ActiveUserId);
                var query =
                    GetCredentialObjectsOffline(dataContext)
                        .FetchMany(co => co.AccessRows)
                            .ThenFetch(ar => ar.PermissionSet)
                        .ToList();
                GetCredentialObjectsOffline(dataContext)
                    .FetchMany(co => co.CustomFields)
                    .ToList();
                GetCredentialObjectsOffline(dataContext)
                    .FetchMany(co => co.FileAttachments)
                        .ThenFetch(a => a.FileAttachmentData)
                    .ToList();
                GetCredentialObjectsOffline(dataContext)
                    .FetchMany(co => co.Tags)
                    .ToList();
                GetCredentialObjectsOffline(dataContext)
                    .FetchMany(co => co.VisibleAncestors)
                    .ToList();
                var credentialObjectDictionary = new Dictionary<Guid, CredentialObject>();
                CredentialGroup rootGroup = null;
                foreach (var modelCredentialObject in query)
                {
                    if (!credentialObjectDictionary.ContainsKey(modelCredentialObject.Id))
                    {
                        CredentialGroup possibleRootGroup;
                        CreateCredentialObject(user, modelCredentialObject, credentialObjectDictionary, out possibleRootGroup);
                        rootGroup = possibleRootGroup ?? rootGroup;
                    }
                }
                return rootGroup;
            }
        }

        /// <summary>
        /// Builds one object and, by recursing up the parent chain, any missing ancestors. For
        /// example, with credential C in group B under root A and an empty dictionary: C recurses
        /// to B, and B recurses to A. A has no parent, so root is set to A and A is added. B is
        /// then added to A.Children, C to B.Credentials, and the caller receives A.
        /// </summary>
        private void CreateCredentialObject(IUser user, ICredentialObject model, Dictionary<Guid, CredentialObject> dictionary, out CredentialGroup root)
        {
            root = null;
            var group = model as ICredentialGroup;
            if (group != null)
            {
                var datamodelCredentialGroup = group;
                var credentialGroup = CredentialGroup.FromDataModel(datamodelCredentialGroup, user, RetrieveGroupFlags.Default, 0);
                if (datamodelCredentialGroup.Parent == null)
                {
                    // Guid.Empty marks the root because the root has no parent id.
                    credentialGroup.ParentId = Guid.Empty;
                    root = credentialGroup;
                }
                else
                {
                    // Reset before recursion; the recursive call sets root only if it reaches the
                    // parentless group.
                    root = null;
                    credentialGroup.ParentId = datamodelCredentialGroup.Parent.Id;
                    if (!dictionary.ContainsKey(credentialGroup.ParentId))
                    {
                        CreateCredentialObject(user, datamodelCredentialGroup.Parent, dictionary, out root);
                    }
                    ((dictionary[credentialGroup.ParentId]) as CredentialGroup).Children.Add(credentialGroup);
                }
                // Added after linking. Dictionary.Add throws on a duplicate id, so callers must
                // check ContainsKey before calling.
                dictionary.Add(credentialGroup.Id, credentialGroup);
            }
            else
            {
                root = null;
                // Anything that is not a group is treated as a credential; any other type fails
                // this cast with InvalidCastException.
                var datamodelCredential = (ICredential)model;
                var credential = Credential.FromDataModel(datamodelCredential, user);
                credential.CredentialGroupId = datamodelCredential.CredentialGroup.Id;
                if (!dictionary.ContainsKey(credential.CredentialGroupId))
                {
                    CreateCredentialObject(user, datamodelCredential.CredentialGroup, dictionary, out root);
                }
                ((dictionary[credential.CredentialGroupId]) as CredentialGroup).Credentials.Add(credential);
                dictionary.Add(credential.Id, credential);
            }
        }
    }
}
