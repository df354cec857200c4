using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Envers;
using MelveTec.Auditing;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    /// <summary>
    /// Represents a single item in the history of credential modifications.
    /// </summary>
    public class CredentialHistoryEntry
    {
        /// <summary>
        /// Id of the credential
        /// </summary>
        public Guid CredentialId { get; set; }
        /// <summary>
        /// The credential's name at this point in time
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// When this revision was made
        /// </summary>
        public DateTime DateModified { get; set; }
        /// <summary>
        /// The credential's login URL at this point in time
        /// </summary>
        public String Url { get; set; }
        /// <summary>
        /// The revision identifier of this entry
        /// </summary>
        public long RevisionNumber { get; set; }
        /// <summary>
        /// The type of modification to the credential
        /// </summary>
        public RevisionType RevisionType { get; set; }

        /// <summary>
        /// The login username for the credential
        /// </summary>
        public String Username { get; set; }
        /// <summary>
        /// The user that last modified this credential.
        /// </summary>
        public string RevisionUser { get; set; }
        /// <summary>
        /// The Notes attached to the credential
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The Expiration Date of the credential
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// The parent credential group's Id
        /// </summary>
        public Guid ParentId { get; set; }
        /// <summary>
        /// All custom fields that this credential has.
        /// </summary>
        public IList<CustomField> CustomFields { get; set; }
        /// <summary>
        /// All file attachments associated with this credential
        /// </summary>
        public IList<FileAttachment> FileAttachments { get; set; }
        /// <summary>
        /// All Tags associated with this credential
        /// </summary>
        public IList<Tag> Tags { get; set; }
        /// <summary>
        /// The Proxy Placeholder Username
        /// </summary>
        public String ProxyPlaceholderUserName { get; set; }
        /// <summary>
        /// The Proxy Placeholder Password.
        /// </summary>
        public String ProxyPlaceholderPassword { get; set; }
		/// <summary>
		/// The Proxy Unique Identifier.
		/// </summary>
		public String ProxyUniqueIdentifier { get; set; }
        /// <summary>
        /// The Proxy Post Url Value's.
        /// </summary>
        public IList<PostProxyUrl> ProxyPostUrls { get; set; }
		/// <summary>
		/// The Proxy Redirect Url Value's.
		/// </summary>
		public IList<RedirectProxyUrl> ProxyRedirectUrls { get; set; }

		/// <summary>
		/// Maps the ICredential model's unpaged history list to CredentialHistoryEntry objects.
		/// </summary>
		/// <param name="model">The data model ICredential object to convert</param>
		/// <returns></returns>
		internal static CredentialHistoryEntry FromDataModel(Revision<ICredential> model)
		{
			// A null revision yields null, and the four-argument overload then fails on the null
			// result.
			if (model == null)
			{
				return null;
			}
			// Only scalar fields are filled here; CustomFields, FileAttachments, Tags and the
			// proxy lists stay null unless the other overload is used.
			var ret = new CredentialHistoryEntry
			{
				CredentialId = model.Item.Id,
				Name = model.Item.Name,
				RevisionNumber = model.RevisionNumber,
				RevisionType = model.RevisionType,
				DateModified = model.RevisionDate.LocalDateTime,
				Url = model.Item.Url,
				Username = model.Item.Username,
				Notes = model.Item.Notes,
				ParentId = model.Item.CredentialGroup.Id,
				ExpirationDate = model.Item.Expires == null ? (DateTime?)null : model.Item.Expires.Value.LocalDateTime //if we're null, nullable<DateTime> has a value of null
			};

			// The cast assumes the revision entity is a RevisionHistory; any other type throws
			// InvalidCastException.
			var entityMetadata = (RevisionHistory) model.RevisionEntity;
            // Prefers the linked user's name, then the stored username, and falls back to
            // "Unknown" when both are absent or empty.
            ret.RevisionUser = entityMetadata.User != null ? entityMetadata.User.UserName : !string.IsNullOrEmpty(entityMetadata.Username) ? entityMetadata.Username : "Unknown";

			// custom fields etc. are fetched separately for performance reasons
			return ret;
		}
		
		/// <summary>
		/// Maps the data models to CredentialHistoryEntry objects.
		/// </summary>
		/// <param name="model">The data model ICredential model to map from</param>
		/// <param name="customFields">The data model ICustom's Field list that are seperately fetched</param>
		/// <param name="fileAttachments">The data model IFileAttachment list that are seperately fetched</param>
		/// <param name="tags">The data model ITag's list that are seperately fetched</param>
		/// <returns></returns>
		internal static CredentialHistoryEntry FromDataModel(Revision<ICredential> model, 
            IEnumerable<Revision<ICustomField>> customFields, 
            IEnumerable<Revision<IFileAttachment>> fileAttachments,
            IEnumerable<Revision<ITag>> tags)
		{
			// Related collections are mapped from their own revision lists, which the caller must
			// already have narrowed to this revision.
			var ret = FromDataModel(model);

			ret.CustomFields = customFields.Select(cf => CustomField.FromDataModel(cf.Item)).ToList();
			ret.FileAttachments = fileAttachments.Select(f => FileAttachment.FromDataModel(f.Item)).ToList();
			ret.Tags = tags.Select(t => Tag.FromDataModel(t.Item)).ToList();

			return ret;
		}
    }
}
