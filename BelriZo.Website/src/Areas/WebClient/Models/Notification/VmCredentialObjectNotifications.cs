/*
 * Form model for the notifications of one credential object. It holds the notification's id, name,
 * chosen trigger and comment fields, plus select lists of recipient and triggering roles and users
 * and of triggers. There is no constructor, so every list is null until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Localization;
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.WebClient.Models.Notification
{
    public class VmCredentialObjectNotifications
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "NotificationTrigger")]
        public Guid ChosenTrigger { get; set; }

        public Guid CredentialObjectId { get; set; }

        public string Name { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "RecipientRoles")]
        public IEnumerable<SelectListItem> RecipientRoleChoices { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "RecipientUsers")]
        public IEnumerable<SelectListItem> RecipientUserChoices { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "TriggeringRoles")]
        public IEnumerable<SelectListItem> TriggeringRoleChoices { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "TriggeringUsers")]
        public IEnumerable<SelectListItem> TriggeringUserChoices { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "NotificationTriggers")]
        public IEnumerable<SelectListItem> NotificationTriggerChoices { get; set; }

        public string Comment { get; set; }
        public bool CommentRequired { get; set; }
    }
}
