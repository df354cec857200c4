/*
 * Turns identity domain events about users, passwords, lockouts, roles and sessions into audit
 * records through the injected audit service, marking each as a success or a denial and attaching
 * key-value details. Most handlers audit against the provider's current data context and the user
 * or role carried by the event. Handlers that need a before-and-after view open a short DataScope,
 * read the stored record, compare it with the event's target, and audit only the differences.
 * Sign-in and identity verification build a fresh context for the verified identity, carrying over
 * the address and session details of the current one. A successful password reset also sends an
 * email once it has been audited.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Events.Domain;
using BeltaTor.Events.User;
using BeltaTor.Events.Directory;
using BeltaTor.Events.Role;
using BeltaTor.Events.SignIn;
using BelriZo.Business.SelfServePasswordReset.Emails;
using Pleasant.Extensions;
using BeltaTor.Events.Security;
using MelveTec;

namespace BelriZo.Business
{
	/// <summary>
	/// One instance serves every listed event type. The Handle overloads do not call each other and
	/// share only the three injected services, so handlers can be changed one at a time.
	/// </summary>
	public class IdentityAuditingEventHandler : 
        IDomainEventHandler<CreateUserEvent>, 
        IDomainEventHandler<ImportUserEvent>, 
        IDomainEventHandler<UpdateUserEvent>, 
        IDomainEventHandler<UpdatePasswordEvent>, 
        IDomainEventHandler<UpdatePasswordFailedEvent>, 
        IDomainEventHandler<SetPasswordEvent>, 
        IDomainEventHandler<SetPasswordFailedEvent>, 
        IDomainEventHandler<PasswordResetEvent>, 
        IDomainEventHandler<PasswordResetFailedEvent>, 
        IDomainEventHandler<EnableUserEvent>, 
        IDomainEventHandler<DisableUserEvent>, 
        IDomainEventHandler<UserLockedOutEvent>, 
        IDomainEventHandler<ResetLockoutEvent>, 
        IDomainEventHandler<SetUserDirectRolesEvent>, 
        IDomainEventHandler<DeleteUserEvent>, 
        IDomainEventHandler<DeleteRoleEvent>, 
        IDomainEventHandler<SaveRoleEvent>, 
        IDomainEventHandler<SetRoleChildrenEvent>, 
        IDomainEventHandler<SignInEvent>, 
        IDomainEventHandler<SignOutEvent>, 
        IDomainEventHandler<IdentityVerifiedEvent>
    {
        /// <summary>
        /// These three properties are set only in the constructor, so each handler sees the same
        /// services for the life of the instance.
        /// </summary>
        protected IAuditService Audit { get; private set; }
        protected IBelriZoDataContextProvider ContextProvider { get; private set; }
        protected IPasswordResetEmailService PasswordResetEmailService { get; private set; }

        /// <summary>
        /// All three dependencies are required. A null argument throws ArgumentNullException before
        /// anything is assigned, so a constructed instance never holds a null service.
        /// </summary>
        public IdentityAuditingEventHandler(IAuditService auditService, IBelriZoDataContextProvider contextProvider, IPasswordResetEmailService pres)
		{
			if (auditService == null)
			{
				throw new ArgumentNullException("auditService");
			}
            if (contextProvider == null)
            {
                throw new ArgumentNullException("contextProvider");
            }
			if (pres == null)
			{
				throw new ArgumentNullException("passwordResetEmailService");
			}

            Audit = auditService;
            ContextProvider = contextProvider;
			PasswordResetEmailService = pres;
		}

        public void Handle(CreateUserEvent args)
        {
            IUser target = args.TargetUser<IUser>();

            // The new user's display name is recorded under fullName, with the user as the
            // subject.
            Audit.Success(ContextProvider.Current, AuditEventBase.UserCreated, new AuditData
            {
                { "fullName", target.DisplayName }
            }, target);
        }

        public void Handle(UpdateUserEvent args)
        {
            IUser target = args.TargetUser<IUser>();
            IUser orig;
            // Loads the persisted copy of the user so changed fields can be found. This only
            // yields entries if the stored record still holds the earlier values when the handler
            // runs.
            using (DataScope scope = new DataScope(RepoSource.New<Data.IUser>()))
            {
                orig = scope.Repository.Single<Data.IUser>(target.Id);
            }

            // Only fields that differ get entries. Example: the display name goes from "Ann" to
            // "Anna" and nothing else changes, so data holds only oldFullName "Ann" and
            // newFullName "Anna". If nothing differs, UserUpdated is still recorded with empty
            // data.
            AuditData data = new AuditData();
            if (!string.Equals(target.DisplayName, orig.DisplayName))
            {
                data["oldFullName"] = orig.DisplayName;
                data["newFullName"] = target.DisplayName;
            }
            if (!string.Equals(target.Email, orig.Email))
            {
                data["oldEmail"] = orig.Email;
                data["newEmail"] = target.Email;
            }
            if (!string.Equals(target.Phone, orig.Phone))
            {
                data["oldPhone"] = orig.Phone;
                data["newPhone"] = target.Phone;
            }
            if (target.Info.RequiresPasswordChange != orig.Info.RequiresPasswordChange)
            {
                // A bool's ToString gives "True" or "False". Lowercasing it matches the
                // "true"/"false" strings used by the other handlers.
                data["newForceChangeEnabled"] = target.Info.RequiresPasswordChange.ToString().ToLower();
            }

            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, data, target);
        }

        public void Handle(UpdatePasswordEvent args)
        {
            // Every password-change outcome is recorded as UserUpdated with newPassword set to
            // "true". The password itself never goes into the audit data.
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newPassword", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(UpdatePasswordFailedEvent args)
        {
            // This is the failure path: it is recorded as Denied rather than Success, with the
            // same event and data.
            Audit.Denied(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newPassword", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(SetPasswordEvent args)
        {
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newPassword", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(SetPasswordFailedEvent args)
        {
            Audit.Denied(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newPassword", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(PasswordResetEvent args)
        {
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newPassword", "true" }
            }, args.TargetUser<IUser>());

            // The email is sent after the audit call, so if auditing throws, no email goes out.
            PasswordResetEmailService.Send(ContextProvider.Current, args.TargetUser<IUser>());
        }

        public void Handle(PasswordResetFailedEvent args)
        {
            using (DataScope scope = new DataScope(RepoSource.New<Data.IUser>()))
            {
                // A failed reset may not resolve to a user. An empty Guid skips the lookup and
                // audits with a null user, and an unknown id is looked up with SingleOrDefault.
                Guid userId = args.TargetUserId();
                IUser user = userId == Guid.Empty ? null : scope.Repository.SingleOrDefault<Data.IUser>(userId);
                // Auditing happens inside the scope, so the loaded user is used while its
                // repository is still open.
                Audit.Denied(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
                {
                    { "newPassword", "true" }
                }, user);
            }
        }

        public void Handle(EnableUserEvent args)
        {
            // Enabling and disabling share one event and differ only in the newEnabled value,
            // "true" or "false".
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newEnabled", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(DisableUserEvent args)
        {
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newEnabled", "false" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(UserLockedOutEvent args)
        {
            // Lockout and lockout reset are both recorded as successful updates with
            // newLockoutEnabled set to "true" or "false".
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newLockoutEnabled", "true" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(ResetLockoutEvent args)
        {
            Audit.Success(ContextProvider.Current, AuditEventBase.UserUpdated, new AuditData
            {
                { "newLockoutEnabled", "false" }
            }, args.TargetUser<IUser>());
        }

        public void Handle(SetUserDirectRolesEvent args)
        {
            var target = args.TargetUser<IUser>();

            var sourceUserRoles = default(IEnumerable<IRole>);
            using (DataScope scope = new DataScope(RepoSource.New<IUser>()))
            {
                // ToList materializes the stored direct roles inside the scope, so the comparisons
                // below do not enumerate through a disposed scope.
                sourceUserRoles = scope.Repository.SingleOrDefault<IUser>(target.Id).DirectRoles.ToList();
            }

            // Add UserRemovedFromRole Events
            foreach (var role in sourceUserRoles.Where(r => target.DirectRoles.All(c => c.Id != r.Id)).ToList())
            {
                Audit.Success(
                    ContextProvider.Current,
                    AuditEventBase.UserRemoveRole,
                    role: role,
                    user: target
                );
            }

            // Add UserAddedToRole Events
            foreach (var role in target.DirectRoles.Where(r => sourceUserRoles.All(c => c.Id != r.Id)).ToList())
            {
                Audit.Success(
                    ContextProvider.Current,
                    AuditEventBase.UserAddRole,
                    role: role,
                    user: target
                );
            }
        }

        public void Handle(DeleteUserEvent args)
        {
            IUser target = args.TargetUser<IUser>();

            // Only the deleted user is passed as the subject; no extra data is attached.
            Audit.Success(ContextProvider.Current, AuditEventBase.UserDeleted, user: target);
        }

        public void Handle(ImportUserEvent args)
        {
            // A failed import produces no audit record at all.
            if (!args.ImportResult.Succeeded)
            {
                return;
            }

            IUser target = args.ImportResult.Result<IUser>();

            Audit.Success(ContextProvider.Current, AuditEventBase.UserCreated, new AuditData
            {
                { "fullName", target.DisplayName },
                { "autoImport", (!args.ActivePrincipal.Identity.IsAuthenticated).ToString().ToLower() }
            }, target);
        }

        public void Handle(DeleteRoleEvent args)
        {
            IRole original = args.TargetRole<IRole>();
            
            // The deleted role is the subject, and no extra data is attached.
            Audit.Success(ContextProvider.Current, AuditEventBase.RoleDeleted, role: original);
        }
        
        public void Handle(SaveRoleEvent args)
        {
            IRole target = args.TargetRole<IRole>();
            IRole orig;
            using (DataScope scope = new DataScope(RepoSource.New<IRole>()))
            {
                orig = scope.Repository.SingleOrDefault<IRole>(target.Id);
            }

            // Create Role
            if (orig == null)
            {
                Audit.Success(ContextProvider.Current, AuditEventBase.RoleCreated, role: target);
            }
            // Update Role
            else
            {
                var data = new AuditData();
                // Only a name change is audited, with the stored role as the subject and the new
                // name as data. Example: "Editors" renamed to "Authors" records RoleNameChanged on
                // the old role with newName "Authors". Other changes to a role produce no record.
                if (!string.Equals(target.Name, orig.Name))
                {
                    data["newName"] = target.Name;
                    Audit.Success(ContextProvider.Current, AuditEventBase.RoleNameChanged, data, orig);
                }
            }
        }

        public void Handle(SetRoleChildrenEvent args)
        {
            var target = args.TargetRole<IRole>();

            var sourceRoleChildren = default(IEnumerable<IRole>);
            using (DataScope scope = new DataScope(RepoSource.New<IRole>()))
            {
                sourceRoleChildren = scope.Repository.SingleOrDefault<IRole>(target.Id).ChildRoles.ToList();
            }

            // Add RoleRemoveSubRole Events
            foreach (var role in sourceRoleChildren.Where(r => target.ChildRoles.All(c => c.Id != r.Id)).ToList())
            {
                Audit.Success(ContextProvider.Current, AuditEventBase.RoleRemoveSubRole, role: target, subRole: role);
            }

            // Add RoleAddSubRole Events
            foreach (var role in target.ChildRoles.Where(r => sourceRoleChildren.All(c => c.Id != r.Id)).ToList())
            {
                Audit.Success(ContextProvider.Current, AuditEventBase.RoleAddSubRole, role: target, subRole: role);
            }
        }

        public void Handle(SignInEvent args)
        {
            BelriZoDataContext current = ContextProvider.Current;
            // The current context may not yet carry the signed-in user, so a new context is built
            // from the identity's user id and name. It keeps the current IP address,
            // AuditSessionId and session type.
            BelriZoDataContext context = new BelriZoDataContext(
                args.TargetIdentity.GetUserId().Value,
                args.TargetIdentity.GetUserName(),
                current.IpAddress,
                current.AuditSessionId,
                current.SessionType);

            Audit.Success(context, AuditEventBase.SessionLogOn);
        }

        public void Handle(SignOutEvent args)
        {
            // Sign-out audits against the current context unchanged.
            Audit.Success(ContextProvider.Current, AuditEventBase.SessionLogOff);
        }

        public void Handle(IdentityVerifiedEvent args)
        {
            BelriZoDataContext current = ContextProvider.Current;
            BelriZoDataContext context = new BelriZoDataContext(
                args.TargetIdentity.GetUserId().Value,
                args.TargetIdentity.GetUserName(),
                current.IpAddress,
                args.TargetIdentity.FindFirstClaimValue("OAuth_Session_Id") ?? current.SessionId,
                current.SessionType);

            string authenticationType = args.TargetIdentity.AuthenticationType;
            // For "ApplicationBasicOAuth", no data is attached. Any other authentication type,
            // including null, is recorded under authenticationType.
            AuditData data = authenticationType == "ApplicationBasicOAuth" ? null : new AuditData
            {
                {"authenticationType", authenticationType}
            };

            Audit.Success(context, AuditEventBase.IdentityVerified, auditData: data);
        }
    }
}
