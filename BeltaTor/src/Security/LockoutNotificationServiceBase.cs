/*
 * Sends lockout notifications after converting the general context, user and policy to the
 * concrete types a subclass works with. The admin notification and the user notification run in
 * separate try blocks, so a failure in one is logged and does not stop the other. Admin recipients
 * come from BuildAdminList inside a new DataScope, and the subclass supplies the methods that
 * actually send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Model;
using Pleasant.Logging;

namespace BeltaTor.Security {

    public abstract partial class LockoutNotificationServiceBase<TUser, TPolicy, TContext>: ILockoutNotificationService
    where TUser : class, IUser
    where TPolicy : class, IUserPolicy
    where TContext : class, IIdentityOperationContext {

        protected abstract void SendNotificationToUser(TContext context, TUser lockedOutUser);
        protected abstract void SendNotificationToAdmin(TContext context, TUser lockedOutUser, IEnumerable<TUser> recipients);

        protected ILog Log { get; }

        protected LockoutNotificationServiceBase() {
            Log = LogManager.GetLogger(GetType());
        }

        public virtual void SendNotification(IIdentityOperationContext context, IUser lockedOutUser, IUserPolicy policy) {

            var typedContext = context.Convert<TContext>();
            // These conversions happen before the try blocks, so a null user or policy throws to
            // the caller instead of being logged.
            var typedUser = lockedOutUser.Convert<TUser>() ?? throw new ArgumentNullException(nameof(lockedOutUser));
            var typedPolicy = policy.Convert<TPolicy>() ?? throw new ArgumentNullException(nameof(policy));

            try {
                NotifyAdmins(typedContext, typedUser, typedPolicy);
            } catch(Exception ex) {
                Log.Error(ex);
            }

            try {
                if(ShouldNotifyUser(typedContext, typedUser, typedPolicy)) {
                    SendNotificationToUser(typedContext, typedUser);
                }
            } catch(Exception ex) {
                Log.Error(ex);
            }
        }

        protected virtual void NotifyAdmins(TContext context, TUser lockedOutUser, TPolicy policy) {

            using(var dataScope = new DataScope()) {

                var recipients = BuildAdminList(context, dataScope.Repository);

                var userVerified = recipients.Contains(lockedOutUser);
                // Admins are notified when the locked-out user is one of the recipients, even with
                // LockoutAlertEnabled off, or otherwise only when the policy enables lockout
                // alerts.
                if(userVerified || policy.LockoutAlertEnabled) {

                    if(!userVerified) {
                        recipients.Remove(lockedOutUser);
                    }
                    SendNotificationToAdmin(context, lockedOutUser, recipients);
                }
            }
        }

        protected virtual bool ShouldNotifyUser(TContext context, TUser lockedOutUser, TPolicy policy) {

            // The user is notified only if the policy allows it and they have a non-blank email.
            // Their address must also be confirmed, unless the configuration does not require
            // confirmation.
            return policy.LockoutUserAlertEnabled && !String.IsNullOrWhiteSpace(lockedOutUser.Email) && (lockedOutUser.Info.EmailConfirmed || !context.Config.EmailConfirmationRequired);
        }
    }
}
