/*
 * Maps a require-comment rule between its data model (IRequireComment) and the business layer.
 * FromDataModel builds the object, putting empty data objects in place of a missing credential
 * object or comment trigger, and sets FullPath to the empty string when there is no credential
 * object. CopyToModel writes back only the triggering roles and users, resolving them by id in its
 * own DataScope. The constructor starts both lists empty.
 */
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelriZo.Business
{  
    public class RequireComment
    {
        public Guid Id { get; set; }
        public CredentialObject CredentialObject { get; set; }
        public CommentTrigger CommentTrigger { get; set; }
        public IList<NotificationRole> TriggeringRoles { get; set; }
        public IList<NotificationUser> TriggeringUsers { get; set; }
        public string FullPath { get; set; }

        public RequireComment()
        {
            TriggeringRoles = new List<NotificationRole>();
            TriggeringUsers = new List<NotificationUser>();
        }

        public static RequireComment FromDataModel(IRequireComment model)
        {
            if (model == null)
                return null;

            return new RequireComment
            {
                Id = model.Id,
                CredentialObject = new CredentialObject()
                {
                    Id = (model.CredentialObject ?? new Data.CredentialObject()).Id,
                    Name = (model.CredentialObject ?? new Data.CredentialObject()).Name
                },
                CommentTrigger = CommentTrigger.FromDataModel(model.CommentTrigger ?? new Data.CommentTrigger()),
                TriggeringRoles = model.TriggeringRoles.Select(NotificationRole.FromDataModel).ToList(),
                TriggeringUsers = model.TriggeringUsers.Select(NotificationUser.FromDataModel).ToList(),
                FullPath = model.CredentialObject != null ? model.CredentialObject.FullPath : ""
            };
        }

        internal void CopyToModel(IRequireComment model)
        {            
            using (var s = new DataScope())
            {
                // Ids are matched against stored roles and users, so an id with nothing stored
                // behind it is not part of what SynchronizeFrom receives.
                var triggeringRoleIds = TriggeringRoles.Select(x => x.Id).ToList();
                model.TriggeringRoles.SynchronizeFrom(s.Repository.Linq<IRole>().Where(x => triggeringRoleIds.Contains(x.Id)));

                var triggeringUserIds = TriggeringUsers.Select(x => x.Id).ToList();
                model.TriggeringUsers.SynchronizeFrom(s.Repository.Linq<IUser>().Where(x => triggeringUserIds.Contains(x.Id)));
            }
        }
    }
}
