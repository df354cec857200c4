using System;
using System.Linq;
using BelriZo.Client.ServiceModels;
using BelriZo.Data;
using MelveTec;

namespace BelriZo.Service.Server.Extensions
{
    /// <summary>
    /// Between the data model and the service's models. The groups named by id are read in the caller's data scope.
    /// </summary>
    public static class ServiceContractModelExtensions
    {
        /// <summary>
        /// Name, user name, URL, notes, expiry and group (none for an empty GroupId); the password only when one is
        /// given.
        /// </summary>
        public static void CopyToModel(this SCredential source, ICredential credential)
        {
            credential.Name = source.Name;
            credential.Username = source.Username;
            credential.Url = source.Url;
            credential.Notes = source.Notes;
            credential.Expires = source.Expires;
            credential.CredentialGroup = source.GroupId == Guid.Empty ? null : DataScope.CurrentRepository.Single<ICredentialGroup>(source.GroupId);
            if (source.Password != null)
                credential.PlainTextPassword = source.Password;
        }

        /// <summary>
        /// Name and parent (none, that is the root, for an empty ParentId).
        /// </summary>
        public static void CopyToModel(this SCredentialGroup source, ICredentialGroup group)
        {
            group.Name = source.Name;
            group.Parent = source.ParentId == Guid.Empty ? null : DataScope.CurrentRepository.Single<ICredentialGroup>(source.ParentId);
        }

        /// <summary>
        /// Blanks the values a deleted credential held, so that one revived under its id keeps only what is copied in.
        /// </summary>
        public static void Clear(this ICredential credential)
        {
            credential.Name = null;
            credential.Username = null;
            credential.Url = null;
            credential.Notes = null;
            credential.Expires = null;
            credential.PlainTextPassword = "";
            credential.Created = credential.Modified = DateTimeOffset.Now;
        }

        /// <summary>
        /// Blanks the name a deleted group held, so that one revived under its id keeps only what is copied in.
        /// </summary>
        public static void Clear(this ICredentialGroup group)
        {
            group.Name = null;
        }

        /// <summary>
        /// The group with, as the flags ask, its child groups (each with the same flags) and its credentials, leaving
        /// out deleted ones and those the user has no access to. Passwords are not included.
        /// </summary>
        public static SCredentialGroup ToServiceContractModel(this ICredentialGroup group, IUser user, RetrieveGroupFlags flags)
        {
            var model = new SCredentialGroup
            {
                Id = group.Id,
                Name = group.Name,
                ParentId = group.Parent == null ? Guid.Empty : group.Parent.Id,
            };
            if (flags.HasFlag(RetrieveGroupFlags.ChildGroups))
            {
                model.Children = group.Children.Where(g => !g.Deleted && g.UserHasAccess(user))
                    .Select(g => g.ToServiceContractModel(user, flags)).ToList();
            }
            if (flags.HasFlag(RetrieveGroupFlags.ChildCredentials))
            {
                model.Credentials = group.Credentials.Where(c => !c.Deleted && c.UserHasAccess(user))
                    .Select(c => new SCredential
                    {
                        Id = c.Id,
                        Name = c.Name,
                        Username = c.Username,
                        Url = c.Url,
                        Notes = c.Notes,
                        GroupId = group.Id,
                        Created = c.Created,
                        Modified = c.Modified,
                        Expires = c.Expires,
                    }).ToList();
            }
            return model;
        }
    }
}
