/*
 * Resets passwords through an emailed token for one user type; subclasses supply the lifespan and
 * message delivery. SendNotification returns quietly on a malformed address, an unknown user or an
 * ineligible user, and only logs send failures, so the caller sees the same outcome in each case.
 * ResetPassword wraps DoResetPassword and raises a success or failure domain event.
 * DoResetPassword, in one transaction, rechecks eligibility, validates the token and new password,
 * sets a local or directory password, resets lockout, updates the security stamp and commits.
 * Tokens use the fixed purpose "ResetPassword".
 */
using System;
using System.Linq;
using System.Security.Claims;

using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Events.Domain;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.Security;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Logging;
using BeltaTor.Localization;
using DataValidation = Pleasant.DataValidation;

namespace BeltaTor.Security
{
    public abstract class PasswordResetServiceBase<TUser> : IPasswordResetService
        where TUser : class, IUser
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by generation and validation; unlike email verification, it does not include the
        /// address, so the token is tied to the user only through the provider.
        /// </summary>
        protected const string Purpose = "ResetPassword";

        protected IIdentityConfigurationSource ConfigurationSource { get; private set; }

        protected IPasswordValidation PasswordValidation { get; private set; }

        protected IUserLocator<TUser> UserLocator { get; private set; }

        /// <summary>
        /// Used only by SetDirectoryPassword, for users that belong to a directory.
        /// </summary>
        protected IDirectoryConnectionFactory DirectoryConnectionFactory { get; private set; }

        protected ISecurityTokenProvider TokenProvider { get; private set; }

        protected PasswordResetServiceBase(
            IIdentityConfigurationSource configurationSource,
            IPasswordValidation passwordValidation,
            IUserLocator<TUser> userLocator,
            IDirectoryConnectionFactory directoryConnectionFactory,
            ISecurityTokenProvider tokenProvider)
        {
            if (configurationSource == null)
                throw new ArgumentNullException("configurationSource");
            if (passwordValidation == null)
                throw new ArgumentNullException("passwordValidation");
            if (userLocator == null)
                throw new ArgumentNullException("userLocator");
            if (directoryConnectionFactory == null)
                throw new ArgumentNullException("directoryConnectionFactory");
            if (tokenProvider == null)
                throw new ArgumentNullException("tokenProvider");

            ConfigurationSource = configurationSource;
            PasswordValidation = passwordValidation;
            UserLocator = userLocator;
            DirectoryConnectionFactory = directoryConnectionFactory;
            TokenProvider = tokenProvider;
        }

        /// <summary>
        /// Not nullable, so every reset token is generated and checked with a lifespan, and
        /// SendMessage always receives an expiry.
        /// </summary>
        protected abstract TimeSpan Lifespan { get; }

        protected abstract void SendMessage(TUser user, string token, DateTimeOffset? expiry);

        /// <summary>
        /// Called from ValidateUser only when a directory user is denied password changes.
        /// </summary>
        protected abstract void SendErrorMessage(TUser user, string message);

        public virtual void SendNotification(string email)
        {
            // An empty or malformed address returns without error instead of throwing.
            if (string.IsNullOrEmpty(email) || !DataValidation.Email.CheckEmailAddress(email))
                return;

            var configuration = ConfigurationSource.Build();

            using (var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                // No match returns silently, the same as the invalid-address case above.
                var user = UserLocator.FindByEmail(scope.Repository, email, false);
                if (user == null)
                    return;

                // ValidateUser may itself send an error message to a directory user before this
                // returns.
                if (!ValidateUser(user, configuration))
                    return;

                var token = TokenProvider.GenerateToken(user, Purpose, Lifespan);
                // E.g. a 15-minute Lifespan gives an expiry of the current local time plus 15
                // minutes.
                var expiry = DateTimeOffset.Now.Add(Lifespan);

                try
                {
                    // Send failures are logged and swallowed, so the caller cannot tell a failed
                    // send from a success.
                    SendMessage(user, token, expiry);
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to send password reset notification.", ex);
                }
            }
        }

        public virtual void ResetPassword(Guid userId, string token, string newPassword)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(token))
                throw new ArgumentNullException("token");

            try
            {
                // The returned user is passed to the success event.
                var result = DoResetPassword(userId, token, newPassword);
                DomainEvents.Raise(new PasswordResetEvent(ClaimsPrincipal.Current, result));
            }
            catch (Exception)
            {
                // Every failure, including token and password validation errors, raises the
                // failure event; the bare throw keeps the original exception and stack.
                DomainEvents.Raise(new PasswordResetFailedEvent(ClaimsPrincipal.Current, userId));
                throw;
            }
        }

        protected virtual IUser DoResetPassword(Guid userId, string token, string newPassword)
        {
            var configuration = ConfigurationSource.Build();

            using (var scope = new TransactionDataScope(RepoSource.Inherit<TUser>()))
            {
                var user = UserLocator.GetUser(scope.Repository, userId, true);
                if (user == null)
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);
                // Eligibility is checked again at reset time, since the user's state may have
                // changed after the notification was sent.
                if (!ValidateUser(user, configuration))
                    throw new IdentityOperationException(BeltaTor_Resources.UserInvalidPasswordReset);

                // The token is checked before the new password, so a bad token fails with
                // InvalidPasswordResetToken and password errors are never reported for it.
                ValidateToken(user, token);

                var pwdConfig = ConfigurationSource.Build();
                // Password errors are thrown as IdentityValidationException outside the try below,
                // so they reach the caller unwrapped.
                var pwdErrors = PasswordValidation.Validate(user, newPassword, pwdConfig);
                if (pwdErrors.Any())
                    throw new IdentityValidationException(pwdErrors);

                try
                {
                    // Users with no directory get a local password; directory users get their
                    // password set through a directory connection.
                    if (user.Directory == null)
                    {
                        user.SetLocalPassword(newPassword);
                    }
                    else
                    {
                        SetDirectoryPassword(user, newPassword, pwdConfig);
                    }

                    // Clearing lockout and renewing the security stamp happen in the same
                    // transaction as the password change, so all three are saved together or not
                    // at all.
                    user.Info.ResetLockout();
                    user.Info.UpdateSecurityStamp();

                    scope.Repository.Save(user);

                    scope.FlushAndComplete();
                }
                catch (Exception ex)
                {
                    // The failure is logged with the directory-qualified name, then rethrown as
                    // PasswordResetFailure with the original as the inner exception.
                    Log.Error(string.Format("Failed to reset password for user {0}", user.DirectoryQualifiedName()), ex);

                    throw new IdentityOperationException(BeltaTor_Resources.PasswordResetFailure, ex);
                }

                return user;
            }
        }

        protected void ValidateToken(TUser user, string token)
        {
            if (!TokenProvider.ValidateToken(user, Purpose, token, Lifespan))
                throw new IdentityOperationException(BeltaTor_Resources.InvalidPasswordResetToken);
        }

        /// <summary>
        /// Returns false rather than throwing, so SendNotification can stay silent while
        /// DoResetPassword turns false into an exception. Checks run in order: the email must be
        /// confirmed; a directory user needs both the configuration and the directory to allow
        /// password changes; a local user must already have a local password.
        /// </summary>
        protected virtual bool ValidateUser(TUser user, IIdentityConfiguration configuration)
        {
            if (!user.Info.EmailConfirmed)
            {
                Log.WarnFormat("User {0} attempted to reset password with unconfirmed email [{1}].",
                    user.UserName, user.Email);
                return false;
            }

            if (user.Directory != null)
            {
                if (!configuration.AllowDirectoryUserPasswordChanges ||
                    !user.Directory.AllowPasswordChanges)
                {
                    Log.WarnFormat("Directory user {0} attempted to reset password.",
                        user.DirectoryQualifiedName());
                    SendErrorMessage(user, BeltaTor_Resources.PermissionDeniedResetPassword);
                    return false;
                }
            }
            else
            {
                if (!user.HasLocalPassword())
                {
                    Log.WarnFormat("User {0} attempted to reset password with no local password set.",
                        user.DirectoryQualifiedName());
                    return false;
                }
            }

            return true;
        }

        protected virtual void SetDirectoryPassword(TUser user, string newPassword, IIdentityConfiguration configuration)
        {
            // Throws through ThrowIfDirectorySupportCrippled before any connection is opened.
            configuration.ThrowIfDirectorySupportCrippled();

            // The connection is disposed when the block ends, even if Bind or SetPassword throws.
            using (var directory = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
            {
                // A failed bind stops the change with DirectoryBindFailed before any password is
                // sent.
                if (!directory.Bind(null))
                    throw new IdentityOperationException(BeltaTor_Resources.DirectoryBindFailed);
                directory.SetPassword(user, null, newPassword);
            }
        }
    }
}
