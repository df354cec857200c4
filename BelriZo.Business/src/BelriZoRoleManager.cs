/*
 * Adds a licence check to role permission validation. Before a role is deleted, it is removed from
 * every comment requirement and notification that uses it as a trigger or recipient. Items that
 * then need removal are prepared and deleted, the rest are saved, and the base delete runs last.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;
using MelveTec;
using BeltaTor;

namespace BelriZo.Business {
    public class BelriZoRoleManager : RoleManager<IRole, IUser> {
        readonly RegistrationBusinessLayer _registrationBusinessLayer = new RegistrationBusinessLayer();

        /// <summary>
        /// The base check runs first. A failed licence check then throws "Access Denied." followed
        /// by the upgrade message.
        /// </summary>
        protected override void ValidatePermissions() {
            base.ValidatePermissions();
            if (!_registrationBusinessLayer.IsLicenseOk())
            {
                throw new IdentityOperationException("Access Denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));
            }
        }

        protected override void ExecuteDelete(IRole role) {
            using (var scope = new DataScope(RepoSource.Inherit<IUser>())) {
                // Each relation is copied into a list first, so the loop walks a fixed snapshot
                // even if removing the role from the item also changes the role's collection.
                var triggeredRequirements = new List<IRequireComment>(role.TriggeredRequireComments);
                foreach (var requirement in triggeredRequirements) {
                    requirement.TriggeringRoles.Remove(role);
                    // NeedsRemoval is asked after the role has been removed, so the decision
                    // reflects the item without this role.
                    if (requirement.NeedsRemoval()) {
                        requirement.PrepareRequireCommentForRemoval();
                        scope.Repository.Delete(requirement);
                    } else {
                        scope.Repository.Save(requirement);
                    }
                }

                var triggeredNotifications = new List<INotification>(role.TriggeredNotifications);
                foreach (var note in triggeredNotifications) {
                    note.TriggeringRoles.Remove(role);
                    if (note.NeedsRemoval()) {
                        note.PrepareNotificationForRemoval();
                        scope.Repository.Delete(note);
                    } else {
                        scope.Repository.Save(note);
                    }
                }

                var recipientNotifications = new List<INotification>(role.SubscribedNotifications);
                foreach (var note in recipientNotifications) {
                    note.RecipientRoles.Remove(role);
                    if (note.NeedsRemoval()) {
                        note.PrepareNotificationForRemoval();
                        scope.Repository.Delete(note);
                    } else {
                        scope.Repository.Save(note);
                    }
                }
            }
            // Base deletion runs only after the cleanup scope has been disposed.
            base.ExecuteDelete(role);
        }
    }
}
