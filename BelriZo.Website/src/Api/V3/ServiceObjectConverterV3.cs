using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelriZo.Business;
using BelriZo.Client.ServiceModels;
using BelriZo.Client.ServiceModels.V3;

namespace BelriZo.Website.Api.V3
{
    /// <summary>
    /// Maps the business objects to the version 3 service models and back; custom field values travel as their UTF-8 bytes.
    /// </summary>
    public class ServiceObjectConverterV3 : IServiceObjectConverter<SCredentialV3, SCredentialGroupV3>
    {
        /// <summary>
        /// Created and Modified are not read from the service model, and each custom field's bytes
        /// are decoded as UTF-8 text.
        /// </summary>
        public Credential ConvertCredentialToBusinessObject(SCredentialV3 sCredential)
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
            SetCustomFields(credential, sCredential.CustomUserFields, sCredential.CustomApplicationFields);
            return credential;
        }

        /// <summary>
        /// A missing Created or Modified becomes default(DateTimeOffset) rather than null, since
        /// the service model's fields take a value.
        /// </summary>
        public SCredentialV3 ConvertCredentialToServiceObject(Credential blObj)
        {
            return new SCredentialV3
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
                CustomUserFields = ToBytes(blObj.CustomUserFields),
                CustomApplicationFields = ToBytes(blObj.CustomApplicationFields),
                HasModifyEntriesAccess = blObj.HasModifyEntriesAccess,
                HasViewEntryContentsAccess = blObj.HasViewEntryContentsAccess
            };
        }

        /// <summary>
        /// Child groups and credentials are converted recursively. A null list becomes an empty
        /// one, so the returned Children and Credentials are never null.
        /// </summary>
        public SCredentialGroupV3 ConvertCredentialGroupToServiceObject(CredentialGroup blObj)
        {
            return new SCredentialGroupV3
            {
                Id = blObj.Id,
                Name = blObj.Name,
                ParentId = blObj.ParentId,
                Notes = blObj.Notes,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                UsageComment = blObj.UsageComment,
                CustomUserFields = ToBytes(blObj.CustomUserFields),
                CustomApplicationFields = ToBytes(blObj.CustomApplicationFields),
                Children = (blObj.Children ?? new List<CredentialGroup>()).Select(ConvertCredentialGroupToServiceObject).ToList(),
                Credentials = (blObj.Credentials ?? new List<Credential>()).Select(ConvertCredentialToServiceObject).ToList()
            };
        }

        /// <summary>
        /// Only the group's own fields are taken; Created, Modified, children and credentials are
        /// left for the business layer.
        /// </summary>
        public CredentialGroup ConvertCredentialGroupToBusinessObject(SCredentialGroupV3 sCredentialGroup)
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
            SetCustomFields(group, sCredentialGroup.CustomUserFields, sCredentialGroup.CustomApplicationFields);
            return group;
        }

        public SAboutServer ConvertAboutServerToServiceObject(AboutServer blObj)
        {
            return new SAboutServer
            {
                ServerVersion = blObj.ServerVersion,
                NetVersion = blObj.NetVersion,
                OsVersion = blObj.OsVersion,
                PortSettings = blObj.PortSettings,
                DnsInformation = blObj.DnsInformation,
                Ping = blObj.Ping
            };
        }

        public SCredentialSearchResult ConvertCredentialSearchResultToServiceObject(CredentialSearchResult result)
        {
            return new SCredentialSearchResult
            {
                Id = result.Id,
                Name = result.Name,
                Username = result.Username,
                Url = result.Url,
                Notes = result.Notes,
                Tags = result.Tags,
                GroupId = result.GroupId,
                Path = result.Path
            };
        }

        public SCredentialGroupSearchResult ConvertCredentialGroupSearchResultToServiceObject(CredentialGroupSearchResult result)
        {
            return new SCredentialGroupSearchResult { Id = result.Id, Name = result.Name, FullPath = result.FullPath };
        }

        /// <summary>
        /// An entry of the tree read for the API; its password is not part of the tree.
        /// </summary>
        public SCredentialV3 ConvertCredentialToServiceObject(CredentialObjectForApi blObj)
        {
            // Password and UsageComment stay unset. A null PermissionSet grants neither modify nor
            // view access.
            return new SCredentialV3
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
                CustomUserFields = ToBytes(blObj.CustomUserFields),
                CustomApplicationFields = ToBytes(blObj.CustomApplicationFields),
                HasModifyEntriesAccess = blObj.PermissionSet != null && blObj.PermissionSet.ModifyEntries,
                HasViewEntryContentsAccess = blObj.PermissionSet != null && blObj.PermissionSet.ViewEntryContents
            };
        }

        /// <summary>
        /// CredentialObjectId is this group's parent, and the whole subtree below it is converted
        /// recursively.
        /// </summary>
        public SCredentialGroupV3 ConvertCredentialGroupToServiceObject(CredentialObjectForApi blObj)
        {
            return new SCredentialGroupV3
            {
                Id = blObj.Id,
                Name = blObj.Name,
                ParentId = blObj.CredentialObjectId,
                Notes = blObj.Notes,
                Created = blObj.Created ?? default(DateTimeOffset),
                Modified = blObj.Modified ?? default(DateTimeOffset),
                Expires = blObj.Expires,
                CustomUserFields = ToBytes(blObj.CustomUserFields),
                CustomApplicationFields = ToBytes(blObj.CustomApplicationFields),
                Children = (blObj.Children ?? new List<CredentialObjectForApi>()).Select(ConvertCredentialGroupToServiceObject).ToList(),
                Credentials = (blObj.Credentials ?? new List<CredentialObjectForApi>()).Select(ConvertCredentialToServiceObject).ToList()
            };
        }

        /// <summary>
        /// Both lists are always replaced; a null dictionary gives an empty list, not null.
        /// </summary>
        private static void SetCustomFields(CredentialObject blObj, Dictionary<string, byte[]> userFields, Dictionary<string, byte[]> applicationFields)
        {
            blObj.CustomUserFields = ToFields(userFields, CustomFieldType.CustomUserField);
            blObj.CustomApplicationFields = ToFields(applicationFields, CustomFieldType.CustomApplicationField);
        }

        private static IList<CustomField> ToFields(Dictionary<string, byte[]> fields, CustomFieldType type)
        {
            // A null value stays null instead of being decoded. Every field gets the type passed
            // in, whatever its name.
            return (fields ?? new Dictionary<string, byte[]>())
                .Select(f => new CustomField { Name = f.Key, Value = f.Value == null ? null : Encoding.UTF8.GetString(f.Value), FieldType = type })
                .ToList();
        }

        private static Dictionary<string, byte[]> ToBytes(IEnumerable<CustomField> fields)
        {
            // Fields are grouped by name and only the first of each name is kept, since
            // ToDictionary throws on a duplicate key. For example, two fields named "Pin" holding
            // "1" and "2" give { "Pin": UTF-8 bytes of "1" }.
            return (fields ?? Enumerable.Empty<CustomField>()).GroupBy(f => f.Name)
                .ToDictionary(g => g.Key, g => g.First().Value == null ? null : Encoding.UTF8.GetBytes(g.First().Value));
        }

        private static Dictionary<string, byte[]> ToBytes(IEnumerable<KeyValuePair<string, string>> fields)
        {
            // Duplicate keys are handled the same way as in the overload above: the first pair
            // wins and a null value stays null.
            return (fields ?? Enumerable.Empty<KeyValuePair<string, string>>()).GroupBy(f => f.Key)
                .ToDictionary(g => g.Key, g => g.First().Value == null ? null : Encoding.UTF8.GetBytes(g.First().Value));
        }
    }
}
