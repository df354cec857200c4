using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business;
using BelriZo.Client.ServiceModels;
using BelriZo.Website.Api.V3;

namespace BelriZo.Website.Api
{
    /// <summary>
    /// Maps the business objects to the service models of the program's API client (BelriZo.Client), which it sends
    /// and reads under api/v3/rest, and back: custom fields as name and text, tags by name, attachments with their bytes.
    /// </summary>
    public class ServiceObjectConverter : IServiceObjectConverter<SCredential, SCredentialGroup>
    {
        /// <summary>
        /// Shared by all instances; only the conversions that are the same in every version go
        /// through it.
        /// </summary>
        private static readonly ServiceObjectConverterV3 V3 = new ServiceObjectConverterV3();

        /// <summary>
        /// Created, Modified, the access flags and the comment prompts are not read from the body.
        /// On update, Created is restored from the stored copy.
        /// </summary>
        public Credential ConvertCredentialToBusinessObject(SCredential sCredential)
        {
            var credential = new Credential
            {
                Id = sCredential.Id,
                Name = sCredential.Name,
                Username = sCredential.Username,
                Password = sCredential.Password,
                Url = sCredential.Url,
                Notes = sCredential.Notes,
                CredentialGroupId = sCredential.GroupId,
                Expires = sCredential.Expires,
                UsageComment = sCredential.UsageComment
            };
            SetCollections(credential, sCredential.CustomUserFields, sCredential.CustomApplicationFields, sCredential.Tags, sCredential.Attachments);
            return credential;
        }

        /// <summary>
        /// A missing Created or Modified is sent as default(DateTimeOffset), that is
        /// DateTimeOffset.MinValue, never as null.
        /// </summary>
        public SCredential ConvertCredentialToServiceObject(Credential blObj)
        {
            return new SCredential
            {
                Id = blObj.Id,
                Name = blObj.Name,
                Username = blObj.Username,
                Password = blObj.Password,
                Url = blObj.Url,
                Notes = blObj.Notes,
                GroupId = blObj.CredentialGroupId,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                UsageComment = blObj.UsageComment,
                CustomUserFields = ToDictionary(blObj.CustomUserFields),
                CustomApplicationFields = ToDictionary(blObj.CustomApplicationFields),
                Tags = ToTags(blObj.Tags.Select(t => t.Name)),
                Attachments = ToAttachments(blObj.FileAttachments),
                HasModifyEntriesAccess = blObj.HasModifyEntriesAccess,
                HasViewEntryContentsAccess = blObj.HasViewEntryContentsAccess,
                CommentPrompts = ToPrompts(blObj)
            };
        }

        /// <summary>
        /// Recurses through Children. A null child or entry list comes out as an empty list, so
        /// leaves carry [] rather than null.
        /// </summary>
        public SCredentialGroup ConvertCredentialGroupToServiceObject(CredentialGroup blObj)
        {
            return new SCredentialGroup
            {
                Id = blObj.Id,
                Name = blObj.Name,
                ParentId = blObj.ParentId,
                Notes = blObj.Notes,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                UsageComment = blObj.UsageComment,
                CustomUserFields = ToDictionary(blObj.CustomUserFields),
                CustomApplicationFields = ToDictionary(blObj.CustomApplicationFields),
                Tags = ToTags(blObj.Tags.Select(t => t.Name)),
                Attachments = ToAttachments(blObj.FileAttachments),
                HasModifyEntriesAccess = blObj.HasModifyEntriesAccess,
                HasViewEntryContentsAccess = blObj.HasViewEntryContentsAccess,
                CommentPrompts = ToPrompts(blObj),
                Children = (blObj.Children ?? new List<CredentialGroup>()).Select(ConvertCredentialGroupToServiceObject).ToList(),
                Credentials = (blObj.Credentials ?? new List<Credential>()).Select(ConvertCredentialToServiceObject).ToList()
            };
        }

        /// <summary>
        /// As with the entry conversion, no dates or access flags are taken from the body.
        /// </summary>
        public CredentialGroup ConvertCredentialGroupToBusinessObject(SCredentialGroup sCredentialGroup)
        {
            var group = new CredentialGroup
            {
                Id = sCredentialGroup.Id,
                Name = sCredentialGroup.Name,
                ParentId = sCredentialGroup.ParentId,
                Notes = sCredentialGroup.Notes,
                Expires = sCredentialGroup.Expires,
                UsageComment = sCredentialGroup.UsageComment
            };
            SetCollections(group, sCredentialGroup.CustomUserFields, sCredentialGroup.CustomApplicationFields, sCredentialGroup.Tags, sCredentialGroup.Attachments);
            return group;
        }

        // The server's details and the search results have one service model in every version of the API.
        public SAboutServer ConvertAboutServerToServiceObject(AboutServer blObj) => V3.ConvertAboutServerToServiceObject(blObj);

        public SCredentialSearchResult ConvertCredentialSearchResultToServiceObject(CredentialSearchResult result) =>
            V3.ConvertCredentialSearchResultToServiceObject(result);

        public SCredentialGroupSearchResult ConvertCredentialGroupSearchResultToServiceObject(CredentialGroupSearchResult result) =>
            V3.ConvertCredentialGroupSearchResultToServiceObject(result);

        /// <summary>
        /// An entry of the tree read for the API; its password is not part of the tree.
        /// </summary>
        public SCredential ConvertCredentialToServiceObject(CredentialObjectForApi blObj)
        {
            // No password, usage comment or comment prompts are set. A missing PermissionSet reads
            // as no access rather than an error.
            return new SCredential
            {
                Id = blObj.Id,
                Name = blObj.Name,
                Username = blObj.Username,
                Url = blObj.Url,
                Notes = blObj.Notes,
                GroupId = blObj.CredentialObjectId,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                CustomUserFields = ToDictionary(blObj.CustomUserFields),
                CustomApplicationFields = ToDictionary(blObj.CustomApplicationFields),
                Tags = ToTags(blObj.Tags),
                Attachments = ToAttachments(blObj),
                HasModifyEntriesAccess = blObj.PermissionSet != null && blObj.PermissionSet.ModifyEntries,
                HasViewEntryContentsAccess = blObj.PermissionSet != null && blObj.PermissionSet.ViewEntryContents
            };
        }

        public SCredentialGroup ConvertCredentialGroupToServiceObject(CredentialObjectForApi blObj)
        {
            // ParentId takes CredentialObjectId, just as GroupId does for entries. Child lists
            // that are null become empty.
            return new SCredentialGroup
            {
                Id = blObj.Id,
                Name = blObj.Name,
                ParentId = blObj.CredentialObjectId,
                Notes = blObj.Notes,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                CustomUserFields = ToDictionary(blObj.CustomUserFields),
                CustomApplicationFields = ToDictionary(blObj.CustomApplicationFields),
                Tags = ToTags(blObj.Tags),
                Attachments = ToAttachments(blObj),
                HasModifyEntriesAccess = blObj.PermissionSet != null && blObj.PermissionSet.ModifyEntries,
                HasViewEntryContentsAccess = blObj.PermissionSet != null && blObj.PermissionSet.ViewEntryContents,
                Children = (blObj.Children ?? new List<CredentialObjectForApi>()).Select(ConvertCredentialGroupToServiceObject).ToList(),
                Credentials = (blObj.Credentials ?? new List<CredentialObjectForApi>()).Select(ConvertCredentialToServiceObject).ToList()
            };
        }

        private static void SetCollections(CredentialObject blObj, Dictionary<string, string> userFields, Dictionary<string, string> applicationFields,
            List<STag> tags, List<SAttachment> attachments)
        {
            // All four collections are replaced. Null inputs give empty lists, which
            // KeepWhatIsNotSent treats as not sent for tags and attachments.
            blObj.CustomUserFields = ToFields(userFields, CustomFieldType.CustomUserField);
            blObj.CustomApplicationFields = ToFields(applicationFields, CustomFieldType.CustomApplicationField);
            // Blank names are dropped and the rest trimmed, with duplicates kept: " a ", " ", "b",
            // "b" gives a, b, b. Attachments without bytes are dropped below, and the rest take
            // the owner's id as converted.
            blObj.Tags = (tags ?? new List<STag>()).Where(t => !string.IsNullOrWhiteSpace(t.Name)).Select(t => new Tag { Name = t.Name.Trim() }).ToList();
            // An attachment without its bytes can't be stored (nor compared with a stored one).
            blObj.FileAttachments = (attachments ?? new List<SAttachment>()).Where(a => a.FileData != null)
                .Select(a => new FileAttachment { CredentialObjectId = blObj.Id, FileName = a.FileName, FileData = a.FileData }).ToList();
        }

        private static IList<CustomField> ToFields(Dictionary<string, string> fields, CustomFieldType type)
        {
            // Null gives an empty list. Each field is tagged with the given type, so user and
            // application fields stay apart.
            return (fields ?? new Dictionary<string, string>()).Select(f => new CustomField { Name = f.Key, Value = f.Value, FieldType = type }).ToList();
        }

        private static Dictionary<string, string> ToDictionary(IEnumerable<CustomField> fields)
        {
            return ToDictionary((fields ?? Enumerable.Empty<CustomField>()).Select(f => new KeyValuePair<string, string>(f.Name, f.Value)));
        }

        private static Dictionary<string, string> ToDictionary(IEnumerable<KeyValuePair<string, string>> fields)
        {
            // Repeated names keep the first value in order: (a,1), (a,2), (b,3) gives {a: 1, b:
            // 3}, where a plain ToDictionary would throw on the second a.
            return (fields ?? Enumerable.Empty<KeyValuePair<string, string>>()).GroupBy(f => f.Key).ToDictionary(g => g.Key, g => g.First().Value);
        }

        private static List<STag> ToTags(IEnumerable<string> names)
        {
            // Names go out as stored, without the trimming applied on the way in.
            return (names ?? Enumerable.Empty<string>()).Select(name => new STag { Name = name }).ToList();
        }

        private static List<SAttachment> ToAttachments(IEnumerable<FileAttachment> files)
        {
            return (files ?? Enumerable.Empty<FileAttachment>())
                .Select(f => new SAttachment { CredentialObjectId = f.CredentialObjectId, FileName = f.FileName, FileData = f.FileData }).ToList();
        }

        private static List<SAttachment> ToAttachments(CredentialObjectForApi blObj)
        {
            // The tree carries attachments as name and bytes pairs; each one takes the owning
            // object's id.
            return (blObj.FileAttachments ?? new List<KeyValuePair<string, byte[]>>())
                .Select(f => new SAttachment { CredentialObjectId = blObj.Id, FileName = f.Key, FileData = f.Value }).ToList();
        }

        private static SCommentPrompt ToPrompts(CredentialObject blObj)
        {
            return new SCommentPrompt
            {
                AskForCommentOnViewPassword = blObj.AskForCommentOnViewPassword,
                AskForCommentOnViewOffline = blObj.AskForCommentOnViewOffline,
                AskForCommentOnModifyEntries = blObj.AskForCommentOnModifyEntries,
                AskForCommentOnMoveEntries = blObj.AskForCommentOnMoveEntries,
                AskForCommentOnMoveFolders = blObj.AskForCommentOnMoveFolders,
                AskForCommentOnModifyFolders = blObj.AskForCommentOnModifyFolders
            };
        }
    }
}
