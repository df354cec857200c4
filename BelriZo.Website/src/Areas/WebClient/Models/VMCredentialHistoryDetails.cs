using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models
{
    /// <summary>
    /// A single historical revision of a credential, including proxy settings and restore flags.
    /// </summary>
    public class VMCredentialHistoryDetails
    {
        #region Properties

        public Guid CredentialId { get; set; }

        /// <summary>
        /// The revision number of this item.
        /// </summary>
        public long RevisionNumber { get; set; }

        /// <summary>
        /// The name of this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Title")]
        public string Name { get; set; }

        /// <summary>
        /// The username of this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Username { get; set; }

        /// <summary>
        /// The date this credential was modified.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ModifiedAt")]
        public DateTimeOffset DateModified { get; set; }

        /// <summary>
        /// The username of the user who modified this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ModifiedBy")]
        public string ModifiedByUsername { get; set; }

        /// <summary>
        /// The URL of this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "URL")]
        public string Url { get; set; }

        /// <summary>
        /// The notes of this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// The password of this credential.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// The custom fields of this credential.
        /// </summary>
        [Display(Name = "Custom Fields:")]
        public CustomField[] CustomFields { get; set; }

        /// <summary>
        /// The attachments of this credential.
        /// </summary>
        [Display(Name = "Attachments:")]
        public FileAttachment[] Attachments { get; set; }

        /// <summary>
        /// The expiration date/time of this credential, or null if it does not expire.
        /// </summary>
        [Display(Name = "Expiration:")]
        public DateTimeOffset? Expiration { get; set; }

        /// <summary>
        /// The tags of this credential.
        /// </summary>
        [Display(Name = "Tags:")]
        public Tag[] Tags { get; set; }

        /// <summary>
        /// The Proxy* properties use the Sso labels in the resource file.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistorySsoPlaceholderUsername")]
        public string ProxyPlaceholderUserName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistorySsoPlaceholderPassword")]
        public string ProxyPlaceholderPassword { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistorySsoUniqueIdentifier")]
        public string ProxyUniqueIdentifier { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistorySsoPostUrls")]
        public string[] ProxyPostUrls { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHistorySsoRedirectUrls")]
        public string[] ProxyRedirectUrls { get; set; }

        [Display(Name = "Notification Settings")]
        public BelriZo.Business.Notification[] Notifications { get; set; }

        public bool HasRestorePermission { get; set; }

        /// <summary>
        /// Set when the revision's parent folder is not the entry's current folder.
        /// </summary>
        public bool ParentDifferentThanCurrent { get; set; }

        public bool AccessDenied { get; set; }

        /// <summary>
        /// Kept apart from AccessDenied so the proxy section can be hidden while the rest is still
        /// shown.
        /// </summary>
        public bool ProxyAccessDenied { get; set; }

        #endregion
    }
}
