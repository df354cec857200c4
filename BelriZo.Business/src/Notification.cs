/*
 * Maps a notification setting between its data model (INotification) and a plain business object,
 * and writes edits back. FromDataModel builds the object from a loaded model and fills in defaults
 * where the credential object or trigger is missing. CopyToModel later pushes the name, the lead
 * time and the four role and user lists onto a model, looking the roles and users up by id inside
 * its own DataScope. The constructor starts all four lists empty, so callers can add to them
 * without creating them first.
 */
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace BelriZo.Business
{
    
    /// <summary>
    /// The notification class
    /// </summary>
    public class Notification
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public CredentialObject CredentialObject { get; set; }
        public NotificationTrigger NotificationTrigger { get; set; }
        public IList<NotificationRole> RecipientRoles { get; set; }
        public IList<NotificationRole> TriggeringRoles { get; set; }
        public IList<NotificationUser> RecipientUsers { get; set; }
        public IList<NotificationUser> TriggeringUsers { get; set; }
        /// <summary>
        /// Taken from the credential object's FullPath, or the empty string when the model has no
        /// credential object.
        /// </summary>
        public string FullPath { get; set; }
        public TimeSpan? PasswordExpireLeadTime { get; set; }

        public Notification()
        {
            RecipientRoles = new List<NotificationRole>();
            TriggeringRoles = new List<NotificationRole>();
            RecipientUsers = new List<NotificationUser>();
            TriggeringUsers = new List<NotificationUser>();
        }

        public static Notification FromDataModel(INotification model)
        {
            if (model == null)
                return null;

            // A null credential object or trigger is replaced by a fresh data object, so Id and
            // Name take that object's default values and the trigger is built from an empty one
            // instead of failing. Each role and user list is mapped item by item into a new List.
            return new Notification
            {
                Id = model.Id,
                Name = model.Name,
                CredentialObject = new CredentialObject()
                {
                    Id = (model.CredentialObject ?? new Data.CredentialObject()).Id,
                    Name = (model.CredentialObject ?? new Data.CredentialObject()).Name
                },
                NotificationTrigger = NotificationTrigger.FromDataModel(model.NotificationTrigger ?? new Data.NotificationTrigger()),              
                RecipientRoles = model.RecipientRoles.Select(NotificationRole.FromDataModel).ToList(),
                TriggeringRoles = model.TriggeringRoles.Select(NotificationRole.FromDataModel).ToList(),
                RecipientUsers = model.RecipientUsers.Select(NotificationUser.FromDataModel).ToList(),
                TriggeringUsers = model.TriggeringUsers.Select(NotificationUser.FromDataModel).ToList(),
                FullPath = model.CredentialObject != null ? model.CredentialObject.FullPath : "",
                PasswordExpireLeadTime = model.PasswordExpireLeadTime
            };
        }

        internal void CopyToModel(INotification model)
        {
            // A null Name keeps the model's current name. PasswordExpireLeadTime is always copied,
            // so a null here clears the model's lead time.
            model.Name = Name ?? model.Name;
            model.PasswordExpireLeadTime = PasswordExpireLeadTime;
            using (var s = new DataScope())
            {
               // Only the Id of each role and user is used, and the matching entities are reloaded
               // from the repository. An id with no stored role or user is therefore left out of
               // what SynchronizeFrom receives.
               var recipientRoleIds = RecipientRoles.Select(x => x.Id).ToList();                
               model.RecipientRoles.SynchronizeFrom(s.Repository.Linq<IRole>().Where(x => recipientRoleIds.Contains(x.Id)));
                
               var triggeringRoleIds = TriggeringRoles.Select(x => x.Id).ToList();                
               model.TriggeringRoles.SynchronizeFrom(s.Repository.Linq<IRole>().Where(x => triggeringRoleIds.Contains(x.Id)));
                
               var recipientUserIds = RecipientUsers.Select(x => x.Id).ToList();               
                model.RecipientUsers.SynchronizeFrom(s.Repository.Linq<IUser>().Where(x => recipientUserIds.Contains(x.Id)));
                
               var triggeringUserIds = TriggeringUsers.Select(x => x.Id).ToList();              
               model.TriggeringUsers.SynchronizeFrom(s.Repository.Linq<IUser>().Where(x => triggeringUserIds.Contains(x.Id)));
            }
        }
    }
}
