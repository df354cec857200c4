using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Events.User;
using BeltaTor.Localization;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Security;
using BeltaTor.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Pleasant.Events.Domain;
using Pleasant.Logging;

namespace BeltaTor
{
    /// <summary>
    /// A manager for interacting with user entities
    /// </summary>
    /// <typeparam name="TUser"></typeparam>
    /// <typeparam name="TPolicy"></typeparam>
    public partial class UserManager<TUser, TPolicy> : IUserManager
        where TUser : class, IUser
        where TPolicy : class, IUserPolicy
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IIdentityConfigurationSource _configurationSource;

        /// <summary>
        /// Get the password validations
        /// </summary>
        protected IPasswordValidation PasswordValidation { get; private set; }

        /// <summary>
        /// Get the email validations
        /// </summary>
        protected IEmailValidation EmailValidation { get; private set; }

        /// <summary>
        /// Get the phone validations
        /// </summary>
        protected IPhoneValidation PhoneValidation { get; private set; }

        /// <summary>
        /// Get the userName validations
        /// </summary>
        protected IUserNameValidation UserNameValidation { get; private set; }

        /// <summary>
        /// Get the directory connection factory
        /// </summary>
        protected IDirectoryConnectionFactory DirectoryConnectionFactory { get; private set; }

        /// <summary>
        /// Get the lockout notification service
        /// </summary>
        protected ILockoutNotificationService LockoutNotificationService { get; private set; }

        /// <summary>
        /// Create a user manager with the dependencies defined
        /// </summary>
        /// <param name="configurationSource"></param>
        /// <param name="passwordValidation"></param>
        /// <param name="emailValidation"></param>
        /// <param name="phoneValidation"></param>
        /// <param name="userNameValidation"></param>
        /// <param name="directoryConnectionFactory"></param>
        /// <param name="lockoutNotificationService"></param>
        public UserManager(
            IIdentityConfigurationSource configurationSource,
            IPasswordValidation passwordValidation, 
            IEmailValidation emailValidation, 
            IPhoneValidation phoneValidation,
            IUserNameValidation userNameValidation,
            IDirectoryConnectionFactory directoryConnectionFactory,
            ILockoutNotificationService lockoutNotificationService)
        {
            if (configurationSource == null) { throw new ArgumentNullException("configurationSource"); }
            if (passwordValidation == null) { throw new ArgumentNullException("passwordValidation"); }
            if (emailValidation == null) { throw new ArgumentNullException("emailValidation"); }
            if (phoneValidation == null) { throw new ArgumentNullException("phoneValidation"); }
            if (userNameValidation == null) { throw new ArgumentNullException("userNameValidation"); }
            _configurationSource = configurationSource;
            this.PasswordValidation = passwordValidation;
            this.EmailValidation = emailValidation;
            this.PhoneValidation = phoneValidation;
            this.UserNameValidation = userNameValidation;
            // The directory factory and lockout service are not null-checked. NotifyLockout
            // tolerates a null service, but the directory password methods use the factory
            // directly.
            this.DirectoryConnectionFactory = directoryConnectionFactory;
            LockoutNotificationService = lockoutNotificationService;
        }

        /// <summary>
        /// Get the number of local user slots remaining based on the current configuration for max local users
        /// </summary>
        /// <returns></returns>
        public virtual int RemainingUserSlots
        {
            // The configuration is rebuilt on every read, so the count follows current settings
            // and users.
            get { return BeltaTor.Model.IdentityModel.RemainingUserSlots(this._configurationSource.Build()); }
        }

        /// <summary>
        /// Gets the current status of the user including whatever the session settings result in for lockout end date 
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        /// <remarks>
        /// Getting the current status of the user in regards to lockout can have different results depending on settings in the vendor's <see cref="IIdentityConfiguration"/> object. 
        /// If post-lockout session timeout is disabled then the backing unit's <see cref="UserStatus.LockoutEnd"/> date is exactly what is stored in the data store, 
        /// however if session timeout is enabled and lockout session timeout is enabled then this method will validate whether a session is active for the user. 
        /// If there is an active session then the lockout date returned by this method will be <see cref="DateTime.MaxValue"/> effectively locking out the user indefinitely
        /// otherwise the returned lockout end date will be the datetime of the last activity by the user. 
        /// When the user isn't locked because no failed attempts have been made both properties will be false.
        /// 
        /// If <see cref="IIdentityConfiguration.LockoutEnabled"/> is false this method will always return false for the <see cref="UserStatus.IsLockedOut"/> property.
        /// </remarks>
        public UserStatus GetCurrentStatus(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            return ExecuteGetCurrentStatus(
                EntityConverter.Convert<TUser>(user),
                _configurationSource.Build());
        }

        protected virtual UserStatus ExecuteGetCurrentStatus(TUser user, IIdentityConfiguration configuration)
        {
            return user.GetCurrentStatus(configuration);
        }

        /// <summary>
        /// False when there is no current principal.
        /// </summary>
        protected virtual bool IsCurrentPrincipalAdmin
        {
            get
            {
                var principal = ClaimsPrincipal.Current;
                return principal != null && principal.HasPermission(new AdministerUsersPermission());
            }
        }

        /// <summary>
        /// Create a local user with a password
        /// </summary>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <param name="applyInitialRoles"></param>
        public void Create(IUser user, string password, bool applyInitialRoles = false)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            // An empty password is rejected like a null one, with ArgumentNullException.
            if (String.IsNullOrEmpty(password)) { throw new ArgumentNullException("password"); }
            IIdentityConfiguration configuration = _configurationSource.Build();
            TUser persisted = EntityConverter.Convert<TUser>(user);
            // This must run before validation. It rejects existing or directory users and
            // exhausted slots, and it copies Email into UserName, which the validators then check.
            ExecuteCreateLocalUser(persisted, configuration, applyInitialRoles);
            IEnumerable<IdentityValidationMessage> validations = ValidateUser(persisted, configuration);
            // The admin bypass can only drop the policy here, because a blank password was already
            // rejected above.
            IEnumerable<IdentityValidationMessage> passwordValidations = ValidatePassword(persisted, password, configuration, true);
            // User and password messages are gathered together so one exception reports every
            // problem.
            IdentityValidationMessage[] messages = validations.Concat(passwordValidations).ToArray();
            if (messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            ((IUser)user).SetLocalPassword(password); //not to be confused with the secure persisted password; this is setting the domain version that should be populated also
            // The password is set on the entity only after validation passes. Save comes before
            // the event, so handlers see a persisted user.
            ExecuteSave(persisted);
            DomainEvents.Raise(new CreateUserEvent(ClaimsPrincipal.Current, persisted));
        }

        /// <summary>
        /// Creates a new user with login information from another identity provider
        /// </summary>
        /// <param name="user"></param>
        /// <param name="loginInfo"></param>
        public void Create(IUser user, ExternalLoginInfo loginInfo)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            if (loginInfo == null) { throw new ArgumentNullException("loginInfo"); }
            IIdentityConfiguration configuration = _configurationSource.Build();
            TUser persisted = EntityConverter.Convert<TUser>(user);
            // Users created from an external login always receive the configured initial roles.
            ExecuteCreateLocalUser(persisted, configuration, true);
            user.AddLogin(loginInfo);
            // Only user fields are validated, because this user has no password.
            IdentityValidationMessage[] messages = ValidateUser(persisted, configuration).ToArray();
            if (messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            ExecuteSave(persisted);
            DomainEvents.Raise(new CreateUserEvent(ClaimsPrincipal.Current, persisted));
        }

        protected virtual void ExecuteCreateLocalUser(TUser user, IIdentityConfiguration configuration, bool applyInitialRoles)
        {
            if (user.Id != Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UserAlreadyCreated);
            }
            // Fewer than one remaining slot, including a negative count, blocks creation.
            if (BeltaTor.Model.IdentityModel.RemainingUserSlots(configuration) < 1)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CreateUserFailedNoSlots);
            }
            if (user.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.LocalUserCannotUseLDAP);
            }
            if (configuration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
            {
                // Any user name supplied is replaced by the email address in this mode.
                user.UserName = user.Email;
            }
            if (applyInitialRoles)
            {
                IEnumerable<IRole> initialRoles = configuration.GetInitialRoles<IRole>();
                foreach (IRole role in initialRoles)
                {
                    // AddIfNotContains keeps initial roles from being added twice when the caller
                    // already assigned them.
                    user.DirectRoles.AddIfNotContains(role);
                }
            }
            ClaimsPrincipal claimsPrincipal = ClaimsPrincipal.Current;
            bool isCurrentPrincipalAdmin = claimsPrincipal != null && claimsPrincipal.HasPermission(new AdministerUsersPermission());
            // Only an admin's creation is pre-confirmed. Self-registration or an anonymous caller
            // leaves the registration unconfirmed.
            user.Info.RegistrationConfirmed = isCurrentPrincipalAdmin;
            // A new account starts with no failures and fresh security and access stamps.
            user.Info.ResetLockout();
            user.Info.UpdateSecurityStamp();
            user.Info.UpdateAccessStamp();
        }

        /// <summary>
        /// Update a local user given premission context
        /// </summary>
        /// <param name="user"></param>
        public void Update(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            IIdentityConfiguration configuration = _configurationSource.Build();
            TUser persisted = EntityConverter.Convert<TUser>(user);
            ExecuteUpdateUser(persisted, configuration);
            IdentityValidationMessage[] messages = ValidateUser(persisted, configuration).ToArray();
            if (messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            DomainEvents.Raise(new UpdateUserEvent(ClaimsPrincipal.Current, persisted));
        }

        protected virtual void ExecuteUpdateUser(TUser user, IIdentityConfiguration configuration)
        {
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UserNotCreated);
            }
            if (user.Directory != null)
            {
                // A directory user may not also hold a local password or an external login.
                if (user.HasLocalPassword() || user.GetExternalLogins().Any())
                {
                    throw new IdentityOperationException(BeltaTor_Resources.LocalUserCannotUseLDAP);
                }
            }
            // The policy compares fields before UserName is overwritten from Email.
            CheckUserModificationPolicy(user, configuration);
            if (configuration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
            {
                user.UserName = user.Email;
            }
        }

        /// <summary>
        /// Check the user modification policy to ensure the user has not been invalidly modified
        /// </summary>
        /// <param name="user"></param>
        /// <param name="configuration"></param>
        protected virtual void CheckUserModificationPolicy(TUser user, IIdentityConfiguration configuration)
        {
            if (IsCurrentPrincipalAdmin) { return; } //user modification policy is about unpriviliged user updates, admins can bypass.
            var policy = user.GetAppliedPolicy<TPolicy>(configuration);
            if (policy.CanModifyEmailAddress && policy.CanModifyDisplayName && policy.CanModifyPhone) { return; } //the current policy allows modifying of every info item so don't need to compare to database
            using (var scope = new DataScope(RepoSource.New()))
            {
                // This reads the stored copy in a new scope, so the in-memory edits are compared
                // against the database. Single throws if the stored user is missing.
                var unchanged = scope.Repository.Linq<IUser>().Single(a => a.Id == user.Id);
                if (!policy.CanModifyDisplayName)
                {
                    // Compared through IUser so both sides read the same members.
                    if (unchanged.DisplayName != ((IUser) user).DisplayName)
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.ModifyDisplayBlockedPolicy);
                    }
                }
                if (!policy.CanModifyEmailAddress)
                {
                    if (unchanged.Email != ((IUser) user).Email)
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.ModifyEmailBlockedPolicy);
                    }
                }
                if (!policy.CanModifyPhone)
                {
                    if (unchanged.Phone != ((IUser) user).Phone)
                    {
                        throw new IdentityOperationException(BeltaTor_Resources.ModifyPhoneBlockedPolicy);
                    }
                }
            }
        }

        /// <summary>
        /// Save the user to the data store
        /// </summary>
        /// <param name="user"></param>
        protected internal virtual void ExecuteSave(TUser user)
        {
            // Store failures are logged with the cause and rethrown with the original exception
            // attached.
            using (var data = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    data.Repository.Save(user);
                }
                catch (Exception exception)
                {
                    Log.Error("Error saving user.", exception);
                    throw new IdentityOperationException(BeltaTor_Resources.SaveUserFailedSeeLog, exception);
                }
            }
        }
        #region Delete

        /// <summary>
        /// Delete a local user that already exists either managed or brute forced to the backing data source
        /// </summary>
        /// <param name="user"></param>
        public void Delete(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            // A user that was never saved has nothing to delete.
            if (user.Id == Guid.Empty) { throw new IdentityOperationException(BeltaTor_Resources.TransientUserDeleteFailed); }
            TUser persisted = EntityConverter.Convert<TUser>(user);
            ExecuteDelete(persisted);
            DomainEvents.Raise(new DeleteUserEvent(ClaimsPrincipal.Current, persisted));
        }

        protected virtual void ExecuteDelete(TUser user)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal != null)
            {
                // Callers cannot delete their own account. A principal without a user id skips
                // this check.
                Guid? currentUserId = principal.GetUserId();
                if (currentUserId != null && user.Id == currentUserId.Value)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.CannotDeleteCurrentUser);
                }
            }
            using (var data = new DataScope(RepoSource.Inherit<TUser>()))
            {
                try
                {
                    data.Repository.Delete(user);
                }
                catch (Exception exception)
                {
                    Log.Error("Error deleting user.", exception);
                    throw new IdentityOperationException(BeltaTor_Resources.DeleteUserFailedSeeLog, exception);
                }
            }
        }

        #endregion

        #region Validation

        protected IEnumerable<IdentityValidationMessage> ValidateUser(TUser user, IIdentityConfiguration configuration)
        {
            // When the email is the user name, email validation covers it, so user-name rules are
            // skipped.
            var userNameValidations = configuration.EmailSupportStatus != EmailSupportStatus.EmailIsUserName
                                          ? UserNameValidation.Validate(user, configuration)
                                          : Enumerable.Empty<IdentityValidationMessage>();
            var emailValidations = EmailValidation.Validate(user, user.Email, configuration);
            var phoneValidations = PhoneValidation.Validate(user, user.Phone, configuration);
            // This sequence is lazy, so validators run when callers enumerate it with ToArray.
            return userNameValidations.Concat(emailValidations.Concat(phoneValidations));
        }

        protected IEnumerable<IdentityValidationMessage> ValidatePassword(TUser user, string password, IIdentityConfiguration configuration, bool bypassIfAdmin)
        {
            var principal = ClaimsPrincipal.Current;
            // The policy applies unless the caller asks for the bypass and is an admin. An admin
            // still cannot set a blank password.
            if (!bypassIfAdmin || principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                return PasswordValidation.Validate(user, password, configuration);
            }
            //admin was setting the password, make sure its not null
            if (String.IsNullOrEmpty(password))
            {
                return new IdentityValidationMessage("Password", BeltaTor_Resources.PasswordCannotBeBlank).ToEnumerable();
            }
            return Enumerable.Empty<IdentityValidationMessage>();
        }

        #endregion
        #region Lockout
        /// <summary>
        /// Record a failed access attempt against the user and lock if appropriate
        /// </summary>
        /// <param name="user"></param>
        public void AccessFailed(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            IIdentityConfiguration configuration = _configurationSource.Build();
            var entity = EntityConverter.Convert<TUser>(user);
            // The failure is counted and the failure event raised on every call. Lockout handling
            // follows only when this call caused the lock.
            var isLocked = ExecuteAccessFailed(entity, configuration);
            DomainEvents.Raise(new AccessFailedEvent(ClaimsPrincipal.Current, user));
            if (isLocked)
            {
                NotifyLockout(entity, configuration);
                // The end date is read after ExecuteAccessFailed set it.
                DomainEvents.Raise(new UserLockedOutEvent(ClaimsPrincipal.Current, user, user.Info.LockoutEndDate));
            }
        }

        /// <summary>
        /// Tells the users who administer users of a lockout, when the user's policy asks for alerts.
        /// </summary>
        protected virtual void NotifyLockout(TUser user, IIdentityConfiguration configuration)
        {
            // No notification is sent when no service was supplied or the user's policy has alerts
            // turned off.
            if (LockoutNotificationService == null || !user.GetAppliedPolicy<TPolicy>(configuration).LockoutAlertEnabled)
            {
                return;
            }
            var administerUsers = new AdministerUsersPermission();
            using (var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                // Roles are filtered in the store by a text match on the permission identifier,
                // then loaded and checked exactly with HasPermission in memory. Distinct ensures a
                // user reached through several administering roles gets one notification.
                var recipients = scope.Repository.Linq<IRole>()
                    .Where(x => x.PermissionData != null && x.PermissionData.Contains(administerUsers.Identifier)).ToList()
                    .Where(x => x.HasPermission(administerUsers))
                    .SelectMany(x => x.GetEffectiveUsers<IUser>()).Distinct().ToList();
                LockoutNotificationService.SendNotification(user, recipients);
            }
        }

        protected virtual bool ExecuteAccessFailed(TUser user, IIdentityConfiguration configuration)
        {
            var policy = user.GetAppliedPolicy<TPolicy>(configuration);
            return ExecuteAccessFailed(user, policy);
        }

        /// <summary>
        /// Counts the failure when the policy locks accounts out; the count reaching the policy's
        /// maximum locks the user for the policy's duration, or until reset when it has none.
        /// Returns true when this failure locked the user.
        /// </summary>
        protected virtual bool ExecuteAccessFailed(TUser user, TPolicy policy)
        {
            // An account that is already locked gains no further failures and returns false. This
            // keeps a locked user's repeated attempts from raising more lockout events or
            // notifications.
            if (!policy.LockoutEnabled || user.IsLockedOut())
            {
                return false;
            }
            user.Info.LockoutFailureCount++;
            // The count is raised before the comparison, so with LockoutMaxFailures of 3 the third
            // failure locks. A maximum of 0 or less locks on the first failure. The count is not
            // cleared here when the lock is set.
            if (user.Info.LockoutFailureCount < policy.LockoutMaxFailures)
            {
                return false;
            }
            // With no duration the end date is DateTimeOffset.MaxValue, so the user stays locked
            // until a reset.
            user.Info.LockoutEndDate = policy.LockoutDuration == null ? DateTimeOffset.MaxValue : DateTimeOffset.Now.Add(policy.LockoutDuration.Value);
            return true;
        }

        /// <summary>
        /// Reset the lockout on a user making any stale failed access attempts forgiven
        /// </summary>
        /// <param name="user"></param>
        public void ResetLockout(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            IIdentityConfiguration configuration = _configurationSource.Build();
            TUser userEntity = EntityConverter.Convert<TUser>(user);
            if (ExecuteResetLockout(userEntity, configuration))
            {
                DomainEvents.Raise(new ResetLockoutEvent(ClaimsPrincipal.Current, user));
            }
        }

        /// <summary>
        /// Resets the lockout on a specified user, assess whether the user could have been locked out in the first place
        /// </summary>
        /// <param name="user"></param>
        /// <param name="configuration"></param>
        protected virtual bool ExecuteResetLockout(TUser user, IIdentityConfiguration configuration)
        {
            //if the user can be lockedout they can reset their own
            //or if the user has administer users privilege they can reset the user
            var principal = ClaimsPrincipal.Current;
            // A null principal counts as unauthenticated. The short-circuit keeps the next line
            // from reading a null principal.
            var principalIsUnAuthed = principal == null || !principal.Identity.IsAuthenticated;
            var principalIsAdmin = principalIsUnAuthed == false && principal.HasPermission(new AdministerUsersPermission());
            // Only an authenticated caller without administer users permission is refused.
            // Anonymous callers and admins may continue.
            if (!principalIsUnAuthed && !principalIsAdmin)
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedResetLockout);
            }
            // The status comes through ExecuteGetCurrentStatus, so overrides and session-based
            // lockout rules decide whether the user counts as locked.
            bool locked = ExecuteGetCurrentStatus(user, configuration).IsLockedOut;
            // Admins always reset. An anonymous caller only clears stale failures on an account
            // that is not currently locked. An anonymous caller cannot lift an active lock, and
            // gets false.
            if (principalIsAdmin || !locked)
            {
                user.Info.ResetLockout();
                // Returns whether a lock was actually lifted, so ResetLockout raises its event
                // only then, never for forgiving stale failures.
                return locked;
            }
            return false;
        }
        #endregion

        public void EnableUser(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            TUser entity = EntityConverter.Convert<TUser>(user);
            ExecuteEnableUser(entity);
            // The authorisation check comes first, so an unauthorised caller leaves the lockout
            // untouched. Enabling also clears any lockout.
            user.Info.ResetLockout();
            DomainEvents.Raise(new EnableUserEvent(ClaimsPrincipal.Current, user));
        }

        protected virtual void ExecuteEnableUser(TUser user)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedStatusChange);
            }
            user.Info.Disabled = false;
        }

        public void DisableUser(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            TUser entity = EntityConverter.Convert<TUser>(user);
            ExecuteDisableUser(entity);
             //security stamp must be updated to ensure logins are adjusted accordingly; this needs to be updated somewhere but setting it here changes the paradigm since
             //we are expecting to save the user later from the control in .net meaning done back in the core routine
            user.Info.UpdateSecurityStamp();
            DomainEvents.Raise(new DisableUserEvent(ClaimsPrincipal.Current, user));
        }

        protected virtual void ExecuteDisableUser(TUser user)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedStatusChange);
            }
            Guid id = user.Id;
            Guid? currentUserId = principal.GetUserId();
            // Admins cannot disable their own account. The refusal reuses the delete-self message.
            if (currentUserId != null && id == currentUserId.Value)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CannotDeleteCurrentUser);
            }
            user.Info.Disabled = true;
        }

        public void ConfirmUser(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            TUser entity = EntityConverter.Convert<TUser>(user);
            ExecuteConfirmUser(entity);
            DomainEvents.Raise(new ConfirmUserEvent(ClaimsPrincipal.Current, user));
        }

        protected virtual void ExecuteConfirmUser(TUser user)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedConfirmUser);
            }
            user.Info.RegistrationConfirmed = true;
        }

        #region Set Password

        public void SetPassword(IUser user, string password)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            // This check is outside the try block, so a transient user raises no
            // SetPasswordFailedEvent.
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.SetPasswordFailedUserNotCreated);
            }
            try
            {
                IIdentityConfiguration configuration = _configurationSource.Build();
                TUser entity = EntityConverter.Convert<TUser>(user);
                ExecuteSetPassword(entity, password, configuration);
                DomainEvents.Raise(new SetPasswordEvent(ClaimsPrincipal.Current, user));
            }
            catch (Exception)
            {
                // Any failure, authorisation, validation or directory, raises the failure event.
                // The bare throw keeps the original exception and stack.
                DomainEvents.Raise(new SetPasswordFailedEvent(ClaimsPrincipal.Current, user));
                throw;
            }
        }

        protected virtual void ExecuteSetPassword(TUser user, string password, IIdentityConfiguration configuration)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || ((principal.GetUserId() != user.Id) && !principal.HasPermission(new AdministerUsersPermission())))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedPasswordSet);
            }
            if (user.Directory != null)
            {
                // Both the global setting and the user's directory must allow password changes.
                if (!configuration.AllowDirectoryUserPasswordChanges || !user.Directory.AllowPasswordChanges)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToSetPasswordDirectoryUser);
                }
            }
            if (user.HasLocalPassword() || user.Directory != null)
            {
                // Replacing an existing credential on your own account needs the PasswordChange
                // partial-verification claim. Without it you must use ChangePassword. An admin
                // setting another user's password skips this check. An admin setting their own
                // does not.
                if (principal.GetUserId() == user.Id && !principal.HasClaim("BeltaTor.PartiallyVerified", "PasswordChange"))
                {
                    throw new IdentityOperationException(BeltaTor_Resources.DirectPasswordResetFailed);
                }
            }
            // bypassIfAdmin is true, so an admin's password skips the policy and only has to be
            // non-empty.
            IdentityValidationMessage[] messages = ValidatePassword(user, password, configuration, true).ToArray();
            if (messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            // The stamp is rotated only when an existing credential is replaced, and only after
            // validation passed. Setting a first password keeps current sessions, and a rejected
            // password changes nothing.
            if (user.HasLocalPassword() || user.Directory != null)
            {
                user.Info.UpdateSecurityStamp();
            }
            if (user.Directory == null)
            {
                user.SetLocalPassword(password);
                // A required change is met, as the directory connection clears it for a directory user.
                user.Info.RequiresPasswordChange = false;
                //save logic will look for change in password and save a new hash of a tier to go along with it.
            }
            else
            {
                SetDirectoryPassword(user, password, configuration);
            }
        }

        public void RemovePassword(IUser user)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.RemovePasswordFailedUserNotCreated);
            }
            var current = EntityConverter.Convert<TUser>(user);
            ExecuteRemovePassword(current);
            current.Info.UpdateSecurityStamp(); //requires user be logged in again for active sessions to be valid again.
            DomainEvents.Raise(new RemovePasswordEvent(ClaimsPrincipal.Current, user));
        }

        protected virtual void ExecuteRemovePassword(TUser user)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || ((principal.GetUserId() != user.Id) && !principal.HasPermission(new AdministerUsersPermission())))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedRemovePassword);
            }
            // A directory user's password lives in the directory and cannot be removed here.
            if (user.Directory != null)
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemovePasswordDirectoryUser);
            }
            // An external login must remain so the user can still sign in without a password.
            if (user.GetExternalLogins().Any() == false)
            {
                throw new IdentityOperationException(BeltaTor_Resources.RemovePasswordRequiresExternalLogin);
            }
            //this throws away a secret that should not have ever been persisted anywhere, so this indirectly this logs
            //this user out from all the devices they are logged in (on any server since this is stored in the database).
            user.Info.PasswordHash = null;
        }

        public void ChangePassword(IUser user, string originalPassword, string newPassword)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            if (user.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.ChangePasswordFailedUserNotCreated);
            }
            try
            {
                IIdentityConfiguration configuration = _configurationSource.Build();
                TUser entity = EntityConverter.Convert<TUser>(user);
                ExecuteChangePassword(entity, originalPassword, newPassword, configuration);
                entity.Info.UpdateSecurityStamp(); //requires user be logged in again for active sessions to be valid again.
                DomainEvents.Raise(new UpdatePasswordEvent(ClaimsPrincipal.Current, user));
            }
            catch (Exception)
            {
                DomainEvents.Raise(new UpdatePasswordFailedEvent(ClaimsPrincipal.Current, user));
                throw;
            }
        }

        protected virtual void ExecuteChangePassword(TUser user, string originalPassword, string newPassword, IIdentityConfiguration configuration)
        {
            var principal = ClaimsPrincipal.Current;
            // Only the user can change their own password, since the original password is
            // required. Admins use SetPassword instead.
            if (principal == null || principal.GetUserId() != user.Id)
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedChangePassword);
            }
            if (user.Directory == null)
            {
                if (!user.HasLocalPassword())
                {
                    throw new IdentityOperationException(BeltaTor_Resources.LocalPasswordNotSet);
                }
                if (!user.VerifyLocalPassword(originalPassword))
                {
                    throw new IdentityOperationException(BeltaTor_Resources.OriginalPasswordInvalid);
                }
            }
            else
            {
                if (!configuration.AllowDirectoryUserPasswordChanges || !user.Directory.AllowPasswordChanges)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToChangePasswordDirectoryUser);
                }
            }
            // bypassIfAdmin is false here, so the password policy applies even to admins.
            IdentityValidationMessage[] messages = ValidatePassword(user, newPassword, configuration, false).ToArray();
            if (messages.Any())
            {
                throw new IdentityValidationException(messages);
            }
            if (user.Directory == null)
            {
                user.SetLocalPassword(newPassword);
            }
            else
            {
                ChangeDirectoryPassword(user, originalPassword, newPassword, configuration);
            }
        }

        #endregion
        #region Set Roles

        public void SetDirectRoles(IUser user, IEnumerable<IRole> roles)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            if (roles == null) { throw new ArgumentNullException("roles"); }
            // The roles are materialised once, so the null check, the assignment and the event all
            // see the same items even from a lazy or single-pass sequence.
            roles = roles.ToList();
            if (roles.Any(x => x == null))
            {
                throw new ArgumentException(BeltaTor_Resources.RolesCollectionNotNull, "roles");
            }
            TUser entity = EntityConverter.Convert<TUser>(user);
            // A snapshot taken before the change, so the event carries the old roles next to the
            // new ones.
            var changeList = new List<IRole>(entity.DirectRoles);
            ExecuteSetDirectRoles(entity, roles);
            // A new access stamp follows every role change, whether or not the set actually
            // differs.
            user.Info.UpdateAccessStamp();
            LogManager.GetLogger("ClaimMismatchLogger")
                      .DebugFormat("User direct roles change updating access stamp for {0}: {1}", user.DisplayName, user.Info.AccessStamp);
            DomainEvents.Raise(new SetUserDirectRolesEvent(ClaimsPrincipal.Current, user, changeList, roles));
        }

        protected virtual void ExecuteSetDirectRoles(TUser user, IEnumerable<IRole> roles)
        {
            var principal = ClaimsPrincipal.Current;
            if (principal == null || !principal.HasPermission(new AdministerUsersPermission()))
            {
                throw new IdentityAuthorizationException(new AdministerUsersPermission(), BeltaTor_Resources.PermissionDeniedModifyUserRoles);
            }
            // Directory roles can only come from the directory, so a list containing one is
            // rejected as a whole.
            bool containsDirectoryRole = roles.Any(x => x.Directory != null);
            if (containsDirectoryRole)
            {
                throw new IdentityOperationException(BeltaTor_Resources.DirectoryRolesCannotBeAddedToUser);   
            }
            // Checked before the roles are changed, so a refusal leaves the user's roles as they
            // were.
            if (NewRolesWillRemoveAdministerUsersFromActiveUser(user, roles))
            {
                throw new IdentityOperationException(BeltaTor_Resources.UnableToRemoveRolesFromAdmin);
            }
            // Only non-directory roles are replaced, and directory-assigned roles stay attached.
            user.DirectRoles.RemoveMatching(x => x.Directory == null);
            user.DirectRoles.AddRange(roles);
        }

        /// <summary>
        /// Checks whether a list of new roles for a user will deprive the callee of administration privileges
        /// </summary>
        /// <param name="user"></param>
        /// <param name="roles"></param>
        /// <returns></returns>
        /// <remarks>
        /// This method is internally accessible as it has been factored for testability.
        /// </remarks>
        protected internal static bool NewRolesWillRemoveAdministerUsersFromActiveUser(TUser user, IEnumerable<IRole> roles)
        {
            var principal = ClaimsPrincipal.Current;
            // ClaimsPrincipal.Current is not null-checked here. ExecuteSetDirectRoles checks it
            // before calling.
            if (principal.GetUserId() != user.Id)
            {
                return false;
            }
            // Only directory roles survive SetDirectRoles. An administer users permission found
            // through them, or their child roles, keeps the caller an admin whatever the new list
            // holds.
            var retainedThroughDirectory = user.DirectRoles
                .Where(x => x.Directory != null) //directory roles are left in place when setting direct roles, so administration granted through them is kept
                .SelectManyRecursiveCyclic(x => x.ChildRoles)
                .Any(x => x.HasPermission(new AdministerUsersPermission()));
            if (retainedThroughDirectory)
            {
                return false;
            }
            // All is true for an empty list, so an admin whose rights come only from direct roles
            // cannot set their own direct roles to nothing.
            return roles.SelectManyRecursiveCyclic(x => x.ChildRoles).All(x => !x.HasPermission(new AdministerUsersPermission()));
        }

        #endregion
        #region Directory Operations

        protected virtual void SetDirectoryPassword(TUser user, string newPassword, IIdentityConfiguration configuration)
        {
            // The capability check runs before any connection is opened.
            configuration.ThrowIfDirectorySupportCrippled();
            using (var connection = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                // This binds with null credentials and passes a null original password. Unlike
                // ChangeDirectoryPassword, it does not act as the user.
                if (connection.Bind(null))
                {
                    connection.SetPassword(user, null, newPassword);
                }
                else
                {
                    throw new IdentityOperationException(BeltaTor_Resources.FailedToBindToDirectory);
                }
            }
        }

        protected virtual void ChangeDirectoryPassword(TUser user, string originalPassword, string newPassword, IIdentityConfiguration configuration)
        {
            configuration.ThrowIfDirectorySupportCrippled();
            using (var connection = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                // Binding as the user with the original password checks that password against the
                // directory before it is changed.
                var credentials = new DirectoryCredentials(connection.GetBindingNameFor(user), originalPassword);
                // A user with no binding name is refused before any bind is tried.
                if (String.IsNullOrWhiteSpace(credentials.UserName))
                {
                    throw new IdentityOperationException(String.Format("User {0} does not have directory credentials", user.UserName));
                }
                if (connection.Bind(credentials))
                {
                    connection.SetPassword(user, originalPassword, newPassword);
                }
                else
                {
                    throw new IdentityOperationException(BeltaTor_Resources.FailedToBindToDirectory);
                }
            }
        }

        #endregion
    }
}
