/*
 * Runs the lifecycle of user accounts: creating them with a local password or an external login,
 * updating, deleting, locking and unlocking, enabling, disabling and confirming them, setting,
 * changing and removing passwords, and replacing direct roles. Each public method converts the
 * incoming context and user to the generic types and rejects a null converted user. It then calls
 * a protected virtual Execute step that checks permissions and changes the user, and raises a
 * domain event once that step returns. Validation failures are gathered and thrown together as one
 * IdentityValidationException. Only Create and Delete touch the repository; for users bound to a
 * directory, password changes go through a directory connection instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.User;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Security;
using BeltaTor.Validation;
using Pleasant.Logging;

namespace BeltaTor
{
    public partial class UserManager<TUser, TPolicy, TContext> : IUserManager
        where TUser : class, IUser
        where TPolicy : class, IUserPolicy
        where TContext : class, IIdentityOperationContext
    {
        /// <summary>
        /// Static fields of a generic class are separate for each set of type arguments, so each
        /// closed UserManager type gets its own logger; it records save and delete failures before
        /// they are wrapped.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The collaborators below are set once in the constructor and have private setters, so the
        /// code after construction never sees them replaced.
        /// </summary>
        protected IUserLimitProvider UserLimitProvider { get; private set; }
        protected IPasswordValidation PasswordValidation { get; private set; }
        protected IEmailValidation EmailValidation { get; private set; }
        protected IPhoneValidation PhoneValidation { get; private set; }
        protected IUserNameValidation UserNameValidation { get; private set; }
        protected IRemoveRoleValidation RemoveRoleValidation { get; private set; }
        protected IDirectoryConnectionFactory DirectoryConnectionFactory { get; private set; }
        protected ILockoutNotificationService LockoutNotificationService { get; private set; }

        public UserManager(
            IUserLimitProvider userLimitProvider,
            IPasswordValidation passwordValidation,
            IEmailValidation emailValidation,
            IPhoneValidation phoneValidation,
            IUserNameValidation userNameValidation,
            IRemoveRoleValidation removeRoleValidation,
            IDirectoryConnectionFactory directoryConnectionFactory,
            ILockoutNotificationService lockoutNotificationService
        )
        {
            // Every dependency is checked here, so the other members call these services without
            // null checks.
            UserLimitProvider = userLimitProvider ?? throw new ArgumentNullException("userLimitProvider");
            PasswordValidation = passwordValidation ?? throw new ArgumentNullException("passwordValidation");
            EmailValidation = emailValidation ?? throw new ArgumentNullException("emailValidation");
            PhoneValidation = phoneValidation ?? throw new ArgumentNullException("phoneValidation");
            UserNameValidation = userNameValidation ?? throw new ArgumentNullException("userNameValidation");
            RemoveRoleValidation = removeRoleValidation ?? throw new ArgumentNullException("removeRoleValidation");
            DirectoryConnectionFactory = directoryConnectionFactory ?? throw new ArgumentNullException("directoryConnectionFactory");
            LockoutNotificationService = lockoutNotificationService ?? throw new ArgumentNullException("lockoutNotificationService");
        }

        /// <summary>
        /// Creates a local account. The user is prepared first, then the user and the password are
        /// validated, and the password is stored and the user saved only if both pass. Changes made
        /// during preparation stay on the object even when validation then fails.
        /// </summary>
        public void Create(IIdentityOperationContext context, IUser user, string password, bool applyInitialRoles = false)
        {
            var ctx = context.Convert<TContext>();
            var newUser = user.Convert<TUser>();
            if(newUser == null)
            {
                throw new ArgumentNullException("user");
            }
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if(string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("password");
            }

            ExecuteCreateLocalUser(ctx, newUser, applyInitialRoles);

            // User and password failures are combined, so the caller gets every problem from a
            // single exception rather than one at a time.
            var userValidationFailures = ValidateUser(ctx, newUser);
            // bypassIfAdmin is true, so an administrator creating an account only needs a
            // non-empty password, while anyone else gets the full password rules.
            var validationMessages = ValidatePassword(ctx, newUser, password, true);
            var messages = userValidationFailures.Concat(validationMessages).ToArray();
            if(messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            // The password is set only after validation has passed, so a rejected request never
            // stores a password.
            user.SetLocalPassword(password);
            // ExecuteSave throws on failure, so the create event is raised only for a user that
            // was actually saved.
            ExecuteSave(newUser);
            DomainEvents.Raise(new CreateUserEvent(ctx, newUser));
        }

        /// <summary>
        /// Creates an account backed by an external login. Initial roles are always applied, and no
        /// password is checked or stored.
        /// </summary>
        public void Create(IIdentityOperationContext context, IUser user, ExternalLoginInfo loginInfo)
        {
            var ctx = context.Convert<TContext>();
            var newUser = user.Convert<TUser>();
            if(newUser == null)
            {
                throw new ArgumentNullException("user");
            }
            if(loginInfo == null)
            {
                throw new ArgumentNullException("loginInfo");
            }

            ExecuteCreateLocalUser(ctx, newUser, true);

            // The login is attached before validation, so the user being validated already carries
            // it.
            user.AddLogin(loginInfo);
            var messages = ValidateUser(ctx, newUser).ToArray();
            if(messages.Any())
            {
                throw new IdentityValidationException(messages);
            }

            ExecuteSave(newUser);
            DomainEvents.Raise(new CreateUserEvent(ctx, newUser));
        }

        /// <summary>
        /// Shared preparation for both Create overloads. The user must still be transient (empty
        /// Id), a slot must be free, and the user must not belong to a directory. The method then
        /// fills in UserName, initial roles, confirmation state, lockout and stamps.
        /// </summary>
        protected virtual void ExecuteCreateLocalUser(TContext context, TUser user, bool applyInitialRoles)
        {
            if(user.Id != Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UserAlreadyCreated);
            }

            // RemainingSlots returns a nullable count, and null skips the limit. For example, null
            // lets creation go ahead, 0 throws CreateUserFailedNoSlots, and 3 passes.
            var remainingSlots = UserLimitProvider.RemainingSlots(context);
            if(remainingSlots != null && remainingSlots < 1)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CreateUserFailedNoSlots);
            }

            if(user.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.LocalUserCannotUseLDAP);
            }

            // In email-as-username mode, UserName is overwritten from Email, so the two always
            // match after create or update.
            if(context.Config.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
            {
                user.UserName = user.Email;
            }

            if(applyInitialRoles)
            {
                // AddIfNotContains keeps a role the user already has from being added twice.
                foreach(var initialRole in context.Config.GetInitialRoles<IRole>())
                {
                    user.DirectRoles.AddIfNotContains(initialRole);
                }
            }

            // An account counts as confirmed at creation only when the acting user can administer
            // users; self-registration, or no acting user, leaves it unconfirmed.
            var userIsAdminUser = context.ActingUser != null && context.ActingUser.HasPermission(new AdministerUsersPermission());

            user.Info.RegistrationConfirmed = userIsAdminUser;
            // A new account starts with no lockout and fresh security and access stamps.
            user.Info.ResetLockout();
            user.Info.UpdateSecurityStamp();
            user.Info.UpdateAccessStamp();
        }

        /// <summary>
        /// Applies an update to an existing user and validates it, raising the update event on
        /// success. The user is not saved here.
        /// </summary>
        public void Update(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }

            ExecuteUpdateUser(ctx, currentUser);

            // Validation runs after ExecuteUpdateUser, so it sees UserName already copied from
            // Email when that mode is on.
            var messages = ValidateUser(ctx, currentUser).ToArray();
            if(messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            DomainEvents.Raise(new UpdateUserEvent(ctx, currentUser));
        }

        protected virtual void ExecuteUpdateUser(TContext context, TUser user)
        {
            if(user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UserNotCreated);
            }

            // A directory user may not also hold a local password or external logins.
            if(user.Directory != null && (user.HasLocalPassword() || user.GetExternalLogins().Any()))
            {
                throw new IdentityOperationException(BeltaTor_Resources.LocalUserCannotUseLDAP);
            }

            CheckUserModificationPolicy(context, user);

            if(context.Config.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
            {
                user.UserName = user.Email;
            }
        }

        /// <summary>
        /// Enforces the user's applied policy on display name, email and phone. Administrators skip
        /// the check entirely. When the policy allows all three fields, the method returns without
        /// reading the stored copy.
        /// </summary>
        protected virtual void CheckUserModificationPolicy(TContext context, TUser user)
        {
            if(context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                return;
            }

            var appliedPolicy = user.GetAppliedPolicy<TPolicy>(context.Config);
            if(appliedPolicy.CanModifyEmailAddress && appliedPolicy.CanModifyDisplayName && appliedPolicy.CanModifyPhone)
            {
                return;
            }

            // The stored record is looked up by Id, and only the fields the policy blocks are
            // compared with it. For example, if only email is blocked, stored "a@x" against
            // incoming "b@x" throws ModifyEmailBlockedPolicy, while a changed display name passes.
            using(var scope = new DataScope(RepoSource.New()))
            {
                var currentUser = scope.Repository.Linq<IUser>().Single(a => a.Id == user.Id);
                if(!appliedPolicy.CanModifyDisplayName && currentUser.DisplayName != user.DisplayName)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.ModifyDisplayBlockedPolicy);
                }
                if(!appliedPolicy.CanModifyEmailAddress && currentUser.Email != user.Email)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.ModifyEmailBlockedPolicy);
                }
                if(!appliedPolicy.CanModifyPhone && currentUser.Phone != user.Phone)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.ModifyPhoneBlockedPolicy);
                }
            }
        }

        /// <summary>
        /// Any exception from the repository is logged and rethrown as IdentityOperationException
        /// with the original as the inner exception, so callers handle one exception type.
        /// </summary>
        protected internal virtual void ExecuteSave(TUser user)
        {
            using(var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    scope.Repository.Save(user);
                }
                catch(Exception ex)
                {
                    Log.Error("Error saving user.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.SaveUserFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Deletes a user that has already been persisted; a transient user (empty Id) is refused
        /// before ExecuteDelete runs. The event is raised only after the delete returns.
        /// </summary>
        public void Delete(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            if(user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.TransientUserDeleteFailed);
            }
            ExecuteDelete(ctx, currentUser);
            DomainEvents.Raise(new DeleteUserEvent(ctx, currentUser));
        }

        protected virtual void ExecuteDelete(TContext context, TUser user)
        {
            // The check that stops users deleting themselves runs only when there is an acting
            // user; with none, the delete goes ahead.
            if(context.ActingUser != null)
            {
                Guid id = user.Id;
                var userId = context.ActingUser.GetUserId();
                if(id == userId)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.CannotDeleteCurrentUser);
                }
            }

            // Failures are wrapped in the same way as in ExecuteSave: logged, then rethrown with
            // the cause kept as the inner exception.
            using(var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    scope.Repository.Delete(user);
                }
                catch(Exception ex)
                {
                    Log.Error("Error deleting user.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.DeleteUserFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Builds the user's validation failures from the username, email and phone validators. The
        /// username check is skipped in email-as-username mode, where UserName has been copied from
        /// Email and the email validator already covers it.
        /// </summary>
        protected IEnumerable<IdentityValidationMessage> ValidateUser(TContext context, TUser user)
        {
            var userNameValidationFailures = context.Config.EmailSupportStatus != EmailSupportStatus.EmailIsUserName
                                                 ? UserNameValidation.Validate(context, user)
                                                 : Enumerable.Empty<IdentityValidationMessage>();
            var emailValidationFailures = EmailValidation.Validate(context, user, user.Email);
            var phoneValidationFailures = PhoneValidation.Validate(context, user, user.Phone);

            // The result is a concatenation that has not been evaluated yet; callers call ToArray
            // so the validators' results are enumerated once.
            return userNameValidationFailures.Concat(emailValidationFailures).Concat(phoneValidationFailures);
        }

        /// <summary>
        /// Also has a side effect: for a directory user it clears the local PasswordHash before
        /// validating. The full password rules apply unless bypassIfAdmin is true and the acting
        /// user can administer users; in that case only a blank password is rejected. For example,
        /// an administrator setting "x" passes, but a non-administrator setting "x" goes through
        /// PasswordValidation.
        /// </summary>
        protected IEnumerable<IdentityValidationMessage> ValidatePassword(TContext context, TUser user, string password, bool bypassIfAdmin)
        {
            if(user.Directory != null)
            {
                user.Info.PasswordHash = null;
            }
            if(!bypassIfAdmin || context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                return PasswordValidation.Validate(context, user, password);
            }
            if(string.IsNullOrEmpty(password))
            {
                return new IdentityValidationMessage(
                    "Password",
                    BeltaTor_Resources.PasswordCannotBeBlank).ToEnumerable();
            }
            return Enumerable.Empty<IdentityValidationMessage>();
        }

        /// <summary>
        /// Records a failed sign-in. The access-failed event is always raised. If this failure
        /// caused a lockout, a notification is sent with the applied policy and the lockout event
        /// carries the lockout end date.
        /// </summary>
        public void AccessFailed(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }

            // The result is true only when this failure locked the user, so the notification is
            // not sent again on later failures.
            var locked = ExecuteAccessFailed(ctx, currentUser);
            DomainEvents.Raise(new AccessFailedEvent(ctx, currentUser));
            if(locked)
            {
                var appliedPolicy = currentUser.GetAppliedPolicy<TPolicy>(ctx.Config);
                LockoutNotificationService.SendNotification(ctx, user, appliedPolicy);
                DomainEvents.Raise(new UserLockedOutEvent(ctx, currentUser, currentUser.Info.LockoutEndDate));
            }
        }

        /// <summary>
        /// Resolves the applied policy from the configuration and passes it to the overload that
        /// takes the policy.
        /// </summary>
        protected virtual bool ExecuteAccessFailed(TContext context, TUser user)
        {
            var appliedPolicy = user.GetAppliedPolicy<TPolicy>(context.Config);
            return ExecuteAccessFailed(context, user, appliedPolicy);
        }

        /// <summary>
        /// The reset event is raised only when a locked user was actually unlocked, not on a reset
        /// that changed nothing.
        /// </summary>
        public void ResetLockout(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            var isLocked = ExecuteResetLockout(ctx, currentUser);
            if(isLocked)
            {
                DomainEvents.Raise(new ResetLockoutEvent(ctx, currentUser));
            }
        }

        /// <summary>
        /// Permits an unauthenticated actor, the user themself, or an administrator, and throws for
        /// anyone else. Only an administrator can lift an active lockout. A non-administrator's
        /// call resets only a user who is not locked and always returns false. For example, a
        /// locked user resetting themself gets false and stays locked, while an administrator doing
        /// it unlocks them and gets true.
        /// </summary>
        protected virtual bool ExecuteResetLockout(TContext context, TUser user)
        {
            // isAnonymousUser is true only for an acting user that exists but is not
            // authenticated. When it is true, the self and administrator checks are skipped.
            var isAnonymousUser = context.ActingUser != null && !context.ActingUser.Identity.IsAuthenticated;
            var isSelf = !isAnonymousUser && context.ActingUser.GetUserId() == user.Id;
            var isAdmin = !isAnonymousUser && context.ActingUser.HasPermission(new AdministerUsersPermission());

            if(!isAnonymousUser && !isSelf && !isAdmin)
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedResetLockout, context.ActingUser);
            }

            var isLocked = user.IsLockedOut();
            if(isAdmin || !isLocked)
            {
                user.Info.ResetLockout();
                return isLocked;
            }

            return false;
        }

        /// <summary>
        /// After the user is enabled, the lockout is also reset, so a re-enabled account does not
        /// stay locked out.
        /// </summary>
        public void EnableUser(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            ExecuteEnableUser(ctx, currentUser);
            user.Info.ResetLockout();
            DomainEvents.Raise(new EnableUserEvent(ctx, currentUser));
        }

        protected virtual void ExecuteEnableUser(TContext context, TUser user)
        {
            // Only administrators may change the enabled state.
            if(context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedStatusChange, context.ActingUser);
            }
            user.Info.Disabled = false;
        }

        /// <summary>
        /// The security stamp is refreshed only after ExecuteDisableUser has succeeded, that is,
        /// after the permission and self checks have passed.
        /// </summary>
        public void DisableUser(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            ExecuteDisableUser(ctx, currentUser);
            user.Info.UpdateSecurityStamp();
            DomainEvents.Raise(new DisableUserEvent(ctx, currentUser));
        }

        protected virtual void ExecuteDisableUser(TContext context, TUser user)
        {
            if(context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedStatusChange, context.ActingUser);
            }
            // Administrators cannot disable their own account.
            Guid id = user.Id;
            var userId = context.ActingUser.GetUserId();
            if(id == userId)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CannotDisableCurrentUser);
            }

            user.Info.Disabled = true;
        }

        public void ConfirmUser(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            ExecuteConfirmUser(ctx, currentUser);
            DomainEvents.Raise(new ConfirmUserEvent(ctx, currentUser));
        }

        /// <summary>
        /// Only an administrator can confirm a registration; new accounts created by an
        /// administrator are already confirmed.
        /// </summary>
        protected virtual void ExecuteConfirmUser(TContext context, TUser user)
        {
            if(context.ActingUser == null || !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedConfirmUser, context.ActingUser);
            }
            user.Info.RegistrationConfirmed = true;
        }

        /// <summary>
        /// Sets a password without asking for the old one. Any exception from the Execute step or
        /// from raising the success event raises SetPasswordFailedEvent. The exception is then
        /// rethrown with "throw;", which keeps its original stack trace.
        /// </summary>
        public void SetPassword(IIdentityOperationContext context, IUser user, string password)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            if(user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.SetPasswordFailedUserNotCreated);
            }

            try
            {
                ExecuteSetPassword(ctx, currentUser, password);
                DomainEvents.Raise(new SetPasswordEvent(ctx, currentUser));
            }
            catch(Exception)
            {
                DomainEvents.Raise(new SetPasswordFailedEvent(ctx, currentUser));
                throw;
            }
        }

        /// <summary>
        /// Allowed for the user themself or for an administrator. A directory user needs both the
        /// configuration and the directory to allow password changes. Replacing an existing
        /// password refreshes the security stamp. A local user gets a new hash, and a directory
        /// user's password is written through the directory.
        /// </summary>
        protected virtual void ExecuteSetPassword(TContext context, TUser user, string password)
        {
            if(context.ActingUser == null ||
                (context.ActingUser.GetUserId() != user.Id && !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            )
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedPasswordSet, context.ActingUser);
            }

            if(user.Directory != null &&
                (!context.Config.AllowDirectoryUserPasswordChanges || !user.Directory.AllowPasswordChanges)
            )
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToSetPasswordDirectoryUser);
            }

            // When a password already exists, a user setting their own must carry the
            // "PasswordChange" claim of type "BeltaTor.PartiallyVerified". This also applies to
            // administrators acting on themselves, because only the Id is compared. A local user
            // with no password yet, such as an external-login-only account, can set one without
            // the claim.
            if(user.HasLocalPassword() || user.Directory != null)
            {
                if(context.ActingUser.GetUserId() == user.Id && !context.ActingUser.HasClaim("BeltaTor.PartiallyVerified", "PasswordChange"))
                {
                    throw new IdentityOperationException(BeltaTor_Resources.DirectPasswordResetFailed);
                }
            }

            // Administrators get the reduced check here, so an administrator may set any non-blank
            // password.
            var validationFailures = ValidatePassword(context, user, password, true).ToArray();
            if(validationFailures.Any())
            {
                throw new IdentityValidationException(validationFailures);
            }
            // This test runs before SetLocalPassword, so it reflects the old state: the stamp is
            // refreshed only when an existing password is replaced, not when the first one is set.
            if(user.HasLocalPassword() || user.Directory != null)
            {
                user.Info.UpdateSecurityStamp();
            }
            if(user.Directory == null)
            {
                user.SetLocalPassword(password);
            }
            else
            {
                this.SetDirectoryPassword(user, password, context.Config);
            }
        }

        public void RemovePassword(IIdentityOperationContext context, IUser user)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            if(user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.RemovePasswordFailedUserNotCreated);
            }

            // The security stamp is refreshed only after ExecuteRemovePassword succeeds.
            ExecuteRemovePassword(ctx, currentUser);
            currentUser.Info.UpdateSecurityStamp();
            DomainEvents.Raise(new RemovePasswordEvent(ctx, currentUser));
        }

        /// <summary>
        /// Allowed for the user themself or an administrator. Only local users with at least one
        /// external login may drop their password, so the account keeps some way to sign in.
        /// </summary>
        protected virtual void ExecuteRemovePassword(TContext context, TUser user)
        {
            if(context.ActingUser == null ||
                (context.ActingUser.GetUserId() != user.Id && !context.ActingUser.HasPermission(new AdministerUsersPermission()))
            )
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedRemovePassword, context.ActingUser);
            }
            if(user.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePasswordDirectoryUser);
            }
            if(!user.GetExternalLogins().Any())
            {
                throw new IdentityOperationException(BeltaTor_Resources.RemovePasswordRequiresExternalLogin);
            }

            user.Info.PasswordHash = null;
        }

        /// <summary>
        /// Changes a password given the current one. The stamp update is inside the try block, so a
        /// failure there also raises the failed event before the exception is rethrown.
        /// </summary>
        public void ChangePassword(IIdentityOperationContext context, IUser user, string originalPassword, string newPassword)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            if(user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.ChangePasswordFailedUserNotCreated);
            }

            try
            {
                ExecuteChangePassword(ctx, currentUser, originalPassword, newPassword);
                currentUser.Info.UpdateSecurityStamp();
                DomainEvents.Raise(new UpdatePasswordEvent(ctx, currentUser));
            }
            catch(Exception)
            {
                DomainEvents.Raise(new UpdatePasswordFailedEvent(ctx, currentUser));
                throw;
            }
        }

        /// <summary>
        /// Only the user themself may change their password; administrators must use SetPassword
        /// for other users. A local user must have a password, and the original must verify. For a
        /// directory user, the original is checked by binding to the directory in
        /// ChangeDirectoryPassword.
        /// </summary>
        protected virtual void ExecuteChangePassword(TContext context, TUser user, string originalPassword, string newPassword)
        {
            if(context.ActingUser == null || context.ActingUser.GetUserId() != user.Id)
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedChangePassword, context.ActingUser);
            }
            if(user.Directory == null)
            {
                if(!user.HasLocalPassword())
                {
                    throw new IdentityOperationException(BeltaTor_Resources.LocalPasswordNotSet);
                }
                if(!user.VerifyLocalPassword(originalPassword))
                {
                    throw new IdentityOperationException(BeltaTor_Resources.OriginalPasswordInvalid);
                }
            }
            else if(!context.Config.AllowDirectoryUserPasswordChanges || !user.Directory.AllowPasswordChanges)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToChangePasswordDirectoryUser);
            }

            // bypassIfAdmin is false, so the full password rules apply even when the user is an
            // administrator.
            var validationFailures = ValidatePassword(context, user, newPassword, false).ToArray();
            if(validationFailures.Any())
            {
                throw new IdentityValidationException(validationFailures);
            }

            if(user.Directory == null)
            {
                user.SetLocalPassword(newPassword);
            }
            else
            {
                this.ChangeDirectoryPassword(user, originalPassword, newPassword, context.Config);
            }
        }

        /// <summary>
        /// Replaces a user's non-directory direct roles. The roles passed in are copied to a list
        /// once, so the null checks, the Execute step and the event all see the same items. A copy
        /// of the old roles is taken first, so the event receives both the before and after sets.
        /// </summary>
        public void SetDirectRoles(IIdentityOperationContext context, IUser user, IEnumerable<IRole> roles)
        {
            var ctx = context.Convert<TContext>();
            var currentUser = user.Convert<TUser>();
            if(currentUser == null)
            {
                throw new ArgumentNullException("user");
            }
            roles = roles?.ToList();
            if(roles == null)
            {
                throw new ArgumentNullException("roles");
            }
            // A single null entry rejects the whole set before any role is changed.
            if(roles.Any(x => x == null))
            {
                throw new ArgumentException(BeltaTor_Resources.RolesCollectionNotNull, "roles");
            }
            var oldDirectRoles = new List<IRole>(currentUser.DirectRoles);
            ExecuteSetDirectRoles(ctx, currentUser, roles);
            // The access stamp is refreshed after the roles change, and the new value is logged at
            // debug level to the "ClaimMismatchLogger" logger.
            user.Info.UpdateAccessStamp();
            LogManager.GetLogger("ClaimMismatchLogger").DebugFormat("User direct roles change updating access stamp for {0}: {1}", user.DisplayName, user.Info.AccessStamp);
            DomainEvents.Raise(new SetUserDirectRolesEvent(ctx, currentUser, oldDirectRoles, roles));
        }

        /// <summary>
        /// Requires an administrator and refuses directory roles in the new set. It also refuses
        /// when RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser reports true for the
        /// new set.
        /// </summary>
        protected virtual void ExecuteSetDirectRoles(TContext context, TUser user, IEnumerable<IRole> roles)
        {
            var actingUser = context.ActingUser;
            if(actingUser == null || !actingUser.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(
                    new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedModifyUserRoles, actingUser);
            }
            if(roles.Any(x => x.Directory != null))
            {
                throw new IdentityOperationException(BeltaTor_Resources.DirectoryRolesCannotBeAddedToUser);
            }

            if(RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser(context, user, roles))
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveRolesFromAdmin);
            }

            // Only non-directory roles are replaced, and directory roles are kept. For example,
            // local A plus directory D, given [B], becomes D plus B.
            user.DirectRoles.RemoveMatching(x => x.Directory == null);
            user.DirectRoles.AddRange(roles);
        }

        /// <summary>
        /// After the configuration check, this binds with the connection's own credentials and
        /// writes the new password with no old password. If the bind fails, it throws
        /// FailedToBindToDirectory, and the connection is disposed either way.
        /// </summary>
        protected virtual void SetDirectoryPassword(TUser user, string newPassword, IIdentityConfiguration configuration)
        {
            configuration.ThrowIfDirectorySupportCrippled();
            using(var connection = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                if(connection.Bind())
                {
                    connection.SetPassword(user, null, newPassword);
                }
                else
                {
                    throw new IdentityOperationException(BeltaTor_Resources.FailedToBindToDirectory);
                }
            }
        }

        /// <summary>
        /// Binds to the directory as the user, with the original password, before setting the new
        /// one. A wrong original password therefore fails the bind and throws
        /// FailedToBindToDirectory. A user with no binding name gets an error naming their UserName
        /// instead.
        /// </summary>
        protected virtual void ChangeDirectoryPassword(TUser user, string originalPassword, string newPassword, IIdentityConfiguration configuration)
        {
            configuration.ThrowIfDirectorySupportCrippled();
            using(var connection = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                var credentials = new DirectoryCredentials(connection.GetBindingNameFor(user), originalPassword);
                if(string.IsNullOrWhiteSpace(credentials.UserName))
                {
                    throw new IdentityOperationException(
                        string.Format("User {0} does not have directory credentials", user.UserName));
                }
                if(connection.Bind(credentials))
                {
                    connection.SetPassword(user, originalPassword, newPassword);
                }
                else
                {
                    throw new IdentityOperationException(BeltaTor_Resources.FailedToBindToDirectory);
                }
            }
        }
    }
}
