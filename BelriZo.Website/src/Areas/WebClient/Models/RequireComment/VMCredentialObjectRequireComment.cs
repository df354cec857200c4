/*
 * Holds the form state for requiring a comment on a credential object: the chosen trigger id, the
 * object's id and name, the entered comment, and three dropdown lists of roles, users and triggers
 * as SelectListItem entries, with field labels read from the localized website resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models.RequireComment {
    public class VMCredentialObjectRequireComment {
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CommentTrigger")]
        public Guid ChosenTrigger { get; set; }
        public Guid CredentialObjectId { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringRoles")]
        public IEnumerable<SelectListItem> TriggeringRoleChoices { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringUsers")]
        public IEnumerable<SelectListItem> TriggeringUserChoices { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CommentTriggers")]
        public IEnumerable<SelectListItem> CommentTriggerChoices { get; set; }

        /// <summary>
        /// Flag carried with the form telling whether a comment must be entered; nothing in this
        /// class enforces it.
        /// </summary>
        public bool CommentRequired { get; set; }
    }
}
