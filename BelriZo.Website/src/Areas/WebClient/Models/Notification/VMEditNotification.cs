/*
 * Form model for creating or editing a notification. It holds the chosen trigger, name and comment
 * fields. It also holds select lists for recipient and triggering roles and users, and for the
 * available triggers. Each list has a matching "Current" list of items that is kept apart from the
 * full choices. Display attributes take their labels from the localized website resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Web.Mvc;
using BelriZo.Localization;
using BelriZo.Business;

namespace BelriZo.Website.Areas.WebClient.Models.Notification
{
    public class VMEditNotification
    {
        /// <summary>
        /// Starts every list as empty and both Guids as Guid.Empty, because new Guid() is all
        /// zeros. Views can then enumerate the lists and read ChosenTrigger without null checks.
        /// Id, Comment and CommentRequired are left at their defaults.
        /// </summary>
        public VMEditNotification()
        {
            // A blank SelectListItem rather than null, so its Text and Value can be read before a
            // trigger is chosen.
            ChosenTrigger = new SelectListItem();
            CredentialObjectId = new Guid();
            ChosenTriggerId = new Guid();
            Name = "";
            RecipientRoleChoices = new List<SelectListItem>();
            RecipientUserChoices = new List<SelectListItem>();
            TriggeringRoleChoices = new List<SelectListItem>();
            TriggeringUserChoices = new List<SelectListItem>();
            NotificationTriggerChoices = new List<SelectListItem>();
            CurrentRecipientRoles = new List<SelectListItem>();
            CurrentRecipientUsers = new List<SelectListItem>();
            CurrentTriggeringRoles = new List<SelectListItem>();
            CurrentTriggeringUsers = new List<SelectListItem>();
        }

        /// <summary>
        /// A public field, not a property like the other members. It is not set by the constructor,
        /// so it stays Guid.Empty until assigned.
        /// </summary>
        public Guid Id;

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "NotificationTrigger")]
        public SelectListItem ChosenTrigger { get; set; }
        public Guid ChosenTriggerId { get; set; }
        public Guid CredentialObjectId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Not set by the constructor, so it is null until assigned, unlike Name, which starts as
        /// an empty string.
        /// </summary>
        public string Comment { get; set; }
        public bool CommentRequired { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientRoles")]
        public IEnumerable<SelectListItem> RecipientRoleChoices { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientUsers")]
        public IEnumerable<SelectListItem> RecipientUserChoices { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringRoles")]
        public IEnumerable<SelectListItem> TriggeringRoleChoices { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringUsers")]
        public IEnumerable<SelectListItem> TriggeringUserChoices { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "NotificationTriggers")]
        public IEnumerable<SelectListItem> NotificationTriggerChoices { get; set; }
        public IEnumerable<SelectListItem> CurrentRecipientRoles { get; set; }
        public IEnumerable<SelectListItem> CurrentRecipientUsers { get; set; }
        public IEnumerable<SelectListItem> CurrentTriggeringRoles { get; set; }
        public IEnumerable<SelectListItem> CurrentTriggeringUsers { get; set; }
    }
}
