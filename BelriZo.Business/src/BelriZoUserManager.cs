/*
 * Adds checks and cleanup to the base user manager's create and delete. Creating a local user
 * requires a valid license and a current principal that is authenticated and holds the
 * administer-users permission. Deleting requires the same permission and refuses to delete the
 * caller's own account. Inside one data scope it then detaches the user from comment requirements,
 * notifications, roles, credential-group ownership and revision history. Only after that scope is
 * disposed does it call the base delete.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using BelriZo.Business.Data;
using Pleasant.Core;
using Pleasant.Authorization;
using Pleasant.Extensions;
using BeltaTor.Localization;
using IUser = BelriZo.Business.Data.IUser;
using IRole = BelriZo.Business.Data.IRole;
using IUserPolicy = BelriZo.Business.Data.IUserPolicy;
using AdministerUsersPermission = BeltaTor.AdministerUsersPermission;

namespace BelriZo.Business {
    public class BelriZoUserManager : UserManager<IUser, IUserPolicy> {
        public BelriZoUserManager(
            IIdentityConfigurationSource configurationSource,
            BeltaTor.Validation.IPasswordValidation passwordValidation,
            BeltaTor.Validation.IEmailValidation emailValidation,
            BeltaTor.Validation.IPhoneValidation phoneValidation,
            BeltaTor.Validation.IUserNameValidation userNameValidation,
            BeltaTor.DirectoryServices.IDirectoryConnectionFactory directoryConnectionFactory,
            BeltaTor.Security.ILockoutNotificationService lockoutNotificationService
        ) :
            base(
                configurationSource,
                passwordValidation,
                emailValidation,
                phoneValidation,
                userNameValidation,
                directoryConnectionFactory,
                lockoutNotificationService
            ) { }
        /// <summary>
        /// One registration layer per manager, used only for the license check and for the upgrade
        /// text in the denial message.
        /// </summary>
        private readonly RegistrationBusinessLayer _registrationBusinessLayer = new RegistrationBusinessLayer();
        protected override void ExecuteCreateLocalUser(IUser user, IIdentityConfiguration configuration, bool applyInitialRoles)
        {
            // The license is checked before the principal, so an unlicensed install reports the
            // upgrade message even to a caller without the permission.
            if (!_registrationBusinessLayer.IsLicenseOk())
            {
                throw new IdentityOperationException("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));
            }
            // Authorization reads the ambient ClaimsPrincipal.Current. A null principal, an
            // unauthenticated identity or a missing administer-users permission each throw before
            // the base create runs.
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.Identity.IsAuthenticated
                || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission());
            }
            base.ExecuteCreateLocalUser(user, configuration, applyInitialRoles);
        }

        protected override void ExecuteDelete(IUser user) {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.Identity.IsAuthenticated
                || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission());
            }

            // Compares the caller's user id with the target's id, so an administrator cannot
            // remove their own account.
            if (principal.GetUserId() == user.Id) {
                throw new IdentityOperationException("You cannot delete yourself");
            }

            // All cleanup runs in one data scope for IUser. The scope is disposed before
            // base.ExecuteDelete, so these saves and deletes are issued first.
            using (var d = new DataScope(RepoSource.Inherit<IUser>())) {
                // The loop edits the other side of this relation, so it walks a copied list rather
                // than the live collection.
                var requireComments = new List<IRequireComment>(user.TriggeredRequireComments);
                foreach (var requireComment in requireComments) {
                    requireComment.TriggeringUsers.Remove(user);
                    // With the user removed, a requirement that NeedsRemoval is prepared and
                    // deleted; any other requirement is saved with its shortened TriggeringUsers
                    // list.
                    if (requireComment.NeedsRemoval()) {
                        requireComment.PrepareRequireCommentForRemoval();
                        d.Repository.Delete(requireComment);
                    }
                    else {
                        d.Repository.Save(requireComment);
                    }
				}

                var notifications = new List<INotification>(user.TriggeredNotifications);
                foreach (var notification in notifications) {
                    notification.TriggeringUsers.Remove(user);
                    if (notification.NeedsRemoval()) {
                        notification.PrepareNotificationForRemoval();
                        d.Repository.Delete(notification);
                    }
                    else {
                        d.Repository.Save(notification);
                    }
                }

                // Applies the same delete-or-save rule to notifications where the user is a
                // recipient rather than a trigger.
                var recipients = new List<INotification>(user.SubscribedNotifications);
                foreach (var notification in recipients) {
                    notification.RecipientUsers.Remove(user);
                    if (notification.NeedsRemoval()) {
                        notification.PrepareNotificationForRemoval();
                        d.Repository.Delete(notification);
                    }
                    else {
                        d.Repository.Save(notification);
                    }
                }

                // ToList materialises the effective roles before the loop changes role membership.
                var effectiveRoles = user.GetEffectiveRoles<IRole>().ToList();
                foreach (var role in effectiveRoles) {
                    role.DirectUsers.Remove(user);
                    d.Repository.Save(role);
                }

                //Remove owner from all Ownership
				var ownerships = d.Repository.Linq<ICredentialGroup>().Where(x => x.Owner.Id == user.Id).ToList();
                foreach (var ownership in ownerships) {
                    ownership.Owner = null;
					d.Repository.Save(ownership);
                }

                //Remove user from all History
				var histories = d.Repository.Linq<IRevisionHistory>().Where(m => m.User == user).ToList();
                foreach (var history in histories) {
                    history.User = null;
					d.Repository.Save(history);
                }
            }

            base.ExecuteDelete(user);
        }
    }
}
