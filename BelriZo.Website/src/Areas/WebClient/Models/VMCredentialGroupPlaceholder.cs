/*
 * Groups several credential view models: a group placeholder pairing the group's own username and
 * secret with inherit flags and read-only parent values, a search result wrapper exposing a
 * JavaScript-safe path, a custom field entry that converts to and from the business CustomField,
 * and SSH and SQL Server login strings built from a username and unique id.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Business.Data;
using CustomField = BelriZo.Business.CustomField;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models {
    public class VMCredentialGroupPlaceHolder {
        public Guid CredentialGroupId { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Inherits")]
        public bool CgInheritUserName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Inherits")]
        public bool CgInheritSecret { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string CgName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Password")]
        public string CgSecret { get; set; }

        /// <summary>
        /// Parent group's username and secret, marked read-only so they are shown rather than
        /// edited.
        /// </summary>
        [ReadOnly(true)]
        public string CgParentName { get; set; }

        [ReadOnly(true)]
        public string CgParentSecret { get; set; }

        [ReadOnly(true)]
        public bool IsRoot { get; set; }

        [ReadOnly(true)]
        public string CredentialGroupTitle { get; set; }

        public string Comment { get; set; }
        public bool CommentRequired { get; set; }
    }

    [ReadOnly(true)]
    public class VMCredentialGroupsResult {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullPath { get; set; }
        /// <summary>
        /// Escapes quotes, backslashes and control characters so the path can sit inside a
        /// JavaScript string literal; a null FullPath yields an empty string.
        /// </summary>
        public string JavaScriptEncodedFullPath => System.Web.HttpUtility.JavaScriptStringEncode(FullPath);

        public VMCredentialGroupsResult() {
        }

        /// <summary>
        /// Copies only id, name and full path from the search result.
        /// </summary>
        public VMCredentialGroupsResult(CredentialGroupSearchResult blObj) {
            Id = blObj.Id;
            Name = blObj.Name;
            FullPath = blObj.FullPath;
        }
    }

    public class VMCredentialCustomFieldEntry {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Name")]
        public string Key { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CustomFieldValue")]
        public string Value { get; set; }

        public VMCredentialCustomFieldEntry() {
        }

        public VMCredentialCustomFieldEntry(CustomField field) {
            Id = field.Id;
            Key = field.Name;
            Value = field.Value;
        }

        /// <summary>
        /// A null Value becomes an empty string, and FieldType is always set to CustomUserField,
        /// since the entry does not keep the original field's type.
        /// </summary>
        public CustomField ToBusinessObject() {
            return new CustomField {
                Id = Id,
                Name = Key,
                Value = Value ?? "",
                FieldType = CustomFieldType.CustomUserField
            };
        }
    }

    public class VMCredentialCustomFields {
        public Guid Id { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class VMCredentialSsh {
        public bool HasUniqueId { get; set; }

        [Display(Name = "SSH Login")]
        public string LoginUsernameAndUniqueId { get; set; }

        /// <summary>
        /// For "root" and "abc" this gives "root:abc" with HasUniqueId true; a null or empty
        /// uniqueId gives "root:" with HasUniqueId false, because null concatenates as an empty
        /// string.
        /// </summary>
        public VMCredentialSsh(string loginUsername, string uniqueId) {
            HasUniqueId = !string.IsNullOrEmpty(uniqueId);
            LoginUsernameAndUniqueId = loginUsername + ":" + uniqueId;
        }
    }

    public class VMCredentialMssql {
        public bool HasUniqueId { get; set; }

        [Display(Name = "SQL Server Login")]
        public string LoginUsernameAndUniqueId { get; set; }

        /// <summary>
        /// Builds the same "username:uniqueId" string and flag as the SSH model, labelled for SQL
        /// Server.
        /// </summary>
        public VMCredentialMssql(string loginUsername, string uniqueId) {
            HasUniqueId = !string.IsNullOrEmpty(uniqueId);
            LoginUsernameAndUniqueId = loginUsername + ":" + uniqueId;
        }
    }
}
