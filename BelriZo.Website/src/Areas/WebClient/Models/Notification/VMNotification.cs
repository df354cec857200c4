/*
 * Display model for one notification. The constructor copies a business Notification into
 * view-model roles, users and a trigger. It then builds read-only, HTML-encoded, comma-separated
 * summaries of those roles and users for display. ToBusinessObject goes the other way and rebuilds
 * a Notification from the editable members only.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using System.Linq;
using Obtics.Collections;

using BelriZo.Business;
using BelriZo.Localization;
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.WebClient.Models.Notification
{
    public class VMNotification
    {
        public Guid Id { get; set; }
        public Guid CredentialObjectId { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Notification")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "NotificationTrigger")]
        public VMNotificationTrigger NotificationTrigger { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientRoles")]
        public IList<VMRole> RecipientVmRoles { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringRoles")]
        public IList<VMRole> TriggeringVmRoles { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientUsers")]
        public IList<VMUser> RecipientVmUsers { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringUsers")]
        public IList<VMUser> TriggeringVmUsers { get; set; }

        [ReadOnly(true)]
        public string RecipientRolesHtml { get; set; }

        [ReadOnly(true)]
        public string TriggeringRolesHtml { get; set; }

        [ReadOnly(true)]
        public string RecipientUsersHtml { get; set; }

        [ReadOnly(true)]
        public string TriggeringUsersHtml { get; set; }

        [ReadOnly(true)]
        public string FullPath { get; set; }

        [ReadOnly(true)]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Leaves NotificationTrigger and all four lists null, so they must be assigned before
        /// ToBusinessObject is called, because it dereferences each of them.
        /// </summary>
        public VMNotification()
        {
        }

        /// <summary>
        /// blObj and its NotificationTrigger, four collections and CredentialObject are all
        /// dereferenced, so none may be null. credentialObjectId is the object the notification is
        /// being shown for, which need not be the one that owns it.
        /// </summary>
        public VMNotification(Business.Notification blObj, Guid credentialObjectId)
        {
            Id = blObj.Id;
            CredentialObjectId = credentialObjectId;
            Name = blObj.Name;
            NotificationTrigger = new VMNotificationTrigger(blObj.NotificationTrigger);
            RecipientVmRoles = blObj.RecipientRoles.Select(r => new VMRole(r)).ToList();
            TriggeringVmRoles = blObj.TriggeringRoles.Select(r => new VMRole(r)).ToList();
            RecipientVmUsers = blObj.RecipientUsers.Select(u => new VMUser(u)).ToList();
            TriggeringVmUsers = blObj.TriggeringUsers.Select(u => new VMUser(u)).ToList();
            // Sorts the role names, HTML-encodes each one and joins them with ", ". For example,
            // roles "Ops" and "Admin" give "Admin, Ops". An empty list gives an empty summary.
            RecipientRolesHtml = this.RecipientVmRoles.OrderBy(r => r.Name).Select(r => HttpUtility.HtmlEncode(r.Name)).StringJoin(", ");
            TriggeringRolesHtml = this.TriggeringVmRoles.OrderBy(r => r.Name).Select(r => HttpUtility.HtmlEncode(r.Name)).StringJoin(", ");
            // Users are ordered by full name and shown as "FullName (Username)". The whole
            // combined text is encoded, so markup in either part is escaped.
            RecipientUsersHtml = this.RecipientVmUsers.OrderBy(r => r.FullName).Select(r => HttpUtility.HtmlEncode(r.FullName + " (" + r.Username + ")")).StringJoin(", ");
            TriggeringUsersHtml = this.TriggeringVmUsers.OrderBy(r => r.FullName).Select(r => HttpUtility.HtmlEncode(r.FullName + " (" + r.Username + ")")).StringJoin(", ");
            // True when the notification's own credential object id differs from the id passed in,
            // meaning it is being shown on an object other than the one it is defined on.
            IsInherited = credentialObjectId != blObj.CredentialObject.Id;
            FullPath = blObj.FullPath;
        }

        /// <summary>
        /// Only the Id, Name, trigger, roles and users are carried back. FullName becomes
        /// DisplayName and Username becomes UserName. CredentialObjectId, FullPath, IsInherited and
        /// the HTML summaries are not copied.
        /// </summary>
        public Business.Notification ToBusinessObject()
        {
            return new Business.Notification
            {
                Id = !String.IsNullOrWhiteSpace(this.Id.ToString()) ? this.Id : new Guid(),
                Name = this.Name,
                NotificationTrigger = this.NotificationTrigger.ToBusinessObject(),
                RecipientRoles = RecipientVmRoles.Select(r => new NotificationRole { Id = r.Id, Name = r.Name }).ToList(),
                TriggeringRoles = TriggeringVmRoles.Select(r => new NotificationRole { Id = r.Id, Name = r.Name }).ToList(),
                RecipientUsers = RecipientVmUsers.Select(u => new NotificationUser { Id = u.Id, DisplayName = u.FullName, UserName = u.Username }).ToList(),
                TriggeringUsers = TriggeringVmUsers.Select(u => new NotificationUser { Id = u.Id, DisplayName = u.FullName, UserName = u.Username }).ToList(),
            };
        }
    }
}
