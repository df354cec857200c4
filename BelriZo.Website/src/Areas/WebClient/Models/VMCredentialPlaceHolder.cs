/*
 * Carries the edit form for a single credential: its username and secret with flags to inherit
 * them, post and early-redirect URL settings, a unique identifier, the parent's read-only username
 * and secret, and the comment with a flag saying whether one is required.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models {
    public class VMCredentialPlaceHolder {
        public Guid CredentialId { get; set; }

        /// <summary>
        /// Labels for both inherit flags come from the same "Inherits" resource.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Inherits")]
        public bool InheritSecret { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Inherits")]
        public bool InheritUserName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Password")]
        public string Secret { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PostURLs")]
        public string PostUrls { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RedirectEarlyURLs")]
        public string RedirectEarlyUrls { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "UniqueIdentifier")]
        public string UniqueIdentifier { get; set; }

        [ReadOnly(true)]
        public string ParentName { get; set; }

        [ReadOnly(true)]
        public string ParentSecret { get; set; }

        /// <summary>
        /// List forms of the URL settings, kept alongside the string properties PostUrls and
        /// RedirectEarlyUrls; nothing in this class keeps the two forms in step.
        /// </summary>
        public System.Collections.Generic.List<string> PostUrlsList { get; set; }
        public System.Collections.Generic.List<string> RedirectUrlsList { get; set; }

        [ReadOnly(true)]
        public string CredentialTitle { get; set; }

        public string Comment { get; set; }
        public bool CommentRequired { get; set; }
    }
}
