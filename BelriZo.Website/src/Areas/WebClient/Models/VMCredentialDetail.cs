/*
 * Edit-form model for one credential. The constructor copies a business Credential into flat
 * fields a form can bind to. ToBusinessObject builds a new Credential back from the posted values.
 * Tags travel as one comma-separated string in both directions, custom fields are converted entry
 * by entry, and the expiry date is carried only when ShouldExpire is set. Data-annotation
 * attributes take label text from the resource class and validate Name and the password
 * confirmation. GetPasswordProfiles stands apart and reads profile names and ids through a
 * repository scope.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using BelriZo.Business;
using BelriZo.Business.Data;
using Credential = BelriZo.Business.Credential;
using CustomField = BelriZo.Business.CustomField;
using Tag = BelriZo.Business.Tag;
using BelriZo.Localization;
using Castle.Core.Internal;
using MelveTec;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialDetail
    {
        public Guid Id { get; set; }

        [Required]
        public Guid CredentialGroupId { get; set; }

        /// <summary>
        /// The pattern must match the whole value, so a Name such as "a/b" fails with the
        /// CannotHaveSlashName message. A null or empty Name is not checked by this attribute.
        /// </summary>
        [RegularExpression("[^/]+", ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "CannotHaveSlashName")]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Title")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Username { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "URL")]
        public string Url { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Notes")]
        public string Notes { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Tags")]
        public string Tags { get; set; }

        public bool ReadOnly { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// Validation fails when this value differs from Password, so both fields left blank pass.
        /// </summary>
        [Compare("Password", ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "PasswordsDoNotMatch")]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ConfirmPassword")]
        [DataType(DataType.Password)]
        public string PasswordConfirmation { get; set; }

        [ReadOnly(true)]
        public bool AccessDenied { get; set; }

        [ReadOnly(true)]
        public bool UserCanSave { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Expires")]
        public bool ShouldExpire { get; set; }

        /// <summary>
        /// This value is kept even when ShouldExpire is false; only ToBusinessObject decides
        /// whether it is used.
        /// </summary>
        public DateTime? Expires { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DistinguishedNameADLDAP")]
        public string DirectoryDistinguishedName { get; set; }

        public bool CommentRequired { get; set; }
        public string Comment { get; set; }

        public List<VMCredentialCustomFieldEntry> CustomUserFields { get; set; }

        /// <summary>
        /// ToArray runs inside the using block, so the query completes before the DataScope is
        /// disposed. Each pair holds a profile's name and its id.
        /// </summary>
        public static IList<KeyValuePair<string,Guid>> GetPasswordProfiles()
        {
            using(var scope = new DataScope())
            {
                return scope.Repository.List<IPasswordProfile>()
                    .Select(g => new KeyValuePair<string,Guid>(g.Name, g.Id))
                    .ToArray();
            }
        }

        public VMCredentialDetail()
        {
        }

        public VMCredentialDetail(Credential blObj)
        {
            Id = blObj.Id;
            CredentialGroupId = blObj.CredentialGroupId;
            Name = blObj.Name;
            Username = blObj.Username;
            DirectoryDistinguishedName = blObj.DirectoryDistinguishedName;
            Url = blObj.Url;
            Notes = blObj.Notes;
            // Tag names are joined with ", ", so tags "web" and "db" give "web, db", which
            // ToBusinessObject splits again.
            Tags = string.Join(", ", blObj.Tags.Select(t => t.Name));
            // ReadOnly and UserCanSave come from the same access flag, so they are always
            // opposites.
            ReadOnly = !blObj.HasModifyEntriesAccess;

            // Only a set expiry turns on ShouldExpire. DateTime keeps the clock time in the
            // value's own offset and drops the offset.
            if (blObj.Expires != null)
            {
                Expires = blObj.Expires.Value.DateTime;
                ShouldExpire = true;
            }

            UserCanSave = blObj.HasModifyEntriesAccess;

            CustomUserFields =  blObj.CustomUserFields.Select(c => new VMCredentialCustomFieldEntry(c)).ToList();
        }

        public Credential ToBusinessObject()
        {
            var tags = new List<Tag>();
            // Tags are skipped when the string is null or empty. Pieces are trimmed and empty ones
            // dropped, so " a, ,b, " yields tags "a" and "b".
            if (!Tags.IsNullOrEmpty())
            {
                var stringTags = Tags.Split(',').Select(t => t.Trim()).Where(t => !string.IsNullOrEmpty(t));
                tags.AddRange(stringTags.Select(t => new Tag { Name= t }));
            }

            // Starts as an empty list, so the Credential gets an empty CustomUserFields when no
            // entries were posted.
            List<CustomField> customFields = new List<CustomField>();
            if (!CustomUserFields.IsNullOrEmpty())
            {
                customFields = CustomUserFields.Select(c => c.ToBusinessObject()).ToList();
            }

            // Null strings from unbound form fields become empty strings; the Id and the group id
            // are copied as posted.
            var giveaway = new Credential
            {
                Id = Id,
                CredentialGroupId = CredentialGroupId,
                Name = Name ?? string.Empty,
                Username = Username ?? string.Empty,
                DirectoryDistinguishedName = DirectoryDistinguishedName ?? string.Empty,
                Url = Url ?? string.Empty,
                Notes = Notes ?? string.Empty,
                Password = Password ?? string.Empty,
                Tags = tags,
                CustomUserFields = customFields
            };

            // Both checks matter: an unticked box drops any posted date, and a ticked box with no
            // date leaves Expires unset. The DateTimeOffset constructor takes offset zero for a
            // UTC DateTime and the local offset otherwise.
            if (ShouldExpire && Expires != null)
            {
                giveaway.Expires = new DateTimeOffset(Expires.Value);
            }

            return giveaway;
        }
    }
}
