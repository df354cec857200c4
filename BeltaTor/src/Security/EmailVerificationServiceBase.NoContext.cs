/*
 * Runs both halves of email-address verification for one user type, leaving the token lifespan and
 * message delivery to subclasses. SendNotification loads the user and picks the given address or
 * the stored one. If the address is changing, it checks the modification policy. It then validates
 * the address, makes a token bound to that address and passes it to SendMessage. Verify reloads
 * the user inside a transaction, checks the token against the same address-bound purpose and
 * validates the address again. It then stores the address, updates the user name when email is the
 * user name, commits and raises EmailVerifiedEvent. Both halves must see the same address and
 * Lifespan, or the token will not match.
 */
using System;
using System.Linq;
using System.Security.Claims;

using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Events.Security;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Logging;
using BeltaTor.Localization;

namespace BeltaTor.Security
{
    /// <summary>
    /// Default implementation of IEmailVerificationService.
    /// </summary>
    public abstract class EmailVerificationServiceBase<TUser>
        : IEmailVerificationService
        where TUser : class, IUser
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        protected IIdentityConfigurationSource ConfigurationSource { get; private set; }

        protected IEmailValidation EmailValidation { get; private set; }

        protected ISecurityTokenProvider TokenProvider { get; private set; }

        /// <summary>
        /// True only when a current claims principal exists and holds AdministerUsersPermission;
        /// with no principal it is false, so the policy check in CheckUserModificationPolicy still
        /// applies.
        /// </summary>
        protected virtual bool IsCurrentPrincipalAdmin
        {
            get
            {
                var current = ClaimsPrincipal.Current;
                return current != null && current.HasPermission(new AdministerUsersPermission());
            }
        }

        /// <summary>
        /// All three dependencies are required; a null argument throws ArgumentNullException with
        /// that parameter's name.
        /// </summary>
        protected EmailVerificationServiceBase(
            IIdentityConfigurationSource configurationSource,
            IEmailValidation emailValidation,
            ISecurityTokenProvider tokenProvider)
        {
            if (configurationSource == null)
                throw new ArgumentNullException("configurationSource");
            if (emailValidation == null)
                throw new ArgumentNullException("emailValidation");
            if (tokenProvider == null)
                throw new ArgumentNullException("tokenProvider");

            ConfigurationSource = configurationSource;
            EmailValidation = emailValidation;
            TokenProvider = tokenProvider;
        }

        /// <summary>
        /// Passed unchanged to both token generation and validation, so it must not change between
        /// the two; null also makes the expiry handed to SendMessage null.
        /// </summary>
        protected abstract TimeSpan? Lifespan { get; }

        #region IEmailVerificationService Members

        private static string Purpose(string email)
        {
            return "ConfirmEmail:" + email;
        }

        /// <summary>
        /// Called only after validation and token generation succeed; anything it throws reaches
        /// the caller wrapped in IdentityOperationException.
        /// </summary>
        protected abstract void SendMessage(TUser user, string email, string token, DateTimeOffset? expiry);

        public virtual void SendNotification(Guid userId, string email = null)
        {
            // A plain non-transactional scope is enough here because nothing is saved while
            // sending.
            using (var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                var user = scope.Repository.SingleOrDefault<TUser>(userId);
                if (user == null)
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);

                // Only a null argument falls back to the stored address; an explicit empty or
                // whitespace address is rejected below rather than replaced.
                var emailToSend = email ?? user.Email;
                if (string.IsNullOrWhiteSpace(emailToSend))
                    throw new IdentityOperationException(BeltaTor_Resources.NewEmailProvidedOrSet);

                // Built once and shared by the policy check and email validation below.
                var configuration = ConfigurationSource.Build();

                // if the user is changing email addresses, then a policy exemption may exist
                if (user.Email != emailToSend)
                    CheckUserModificationPolicy(user, configuration);

                string token = null;
                DateTimeOffset? expiry = null;

                // Validation runs before any token is made, so no message goes out for an invalid
                // address; its IdentityValidationException is thrown outside the try and so is not
                // wrapped.
                var emailValidationErrors = EmailValidation.Validate(
                    user, emailToSend, configuration);
                if (emailValidationErrors.Any())
                {
                    throw new IdentityValidationException(emailValidationErrors);
                }

                // Token generation and sending share one handler, so a failure in either reaches
                // the caller as the same IdentityOperationException, with the original as the
                // inner exception.
                try
                {
                    GenerateToken(user, emailToSend, out token, out expiry);
                    SendMessage(user, emailToSend, token, expiry);
                }
                catch (Exception exception)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.EmailSendConfirmationFailed, exception);
                }
            }
        }

        /// <summary>
        /// Admins skip the check entirely; otherwise the user's applied IUserPolicy must set
        /// CanModifyEmailAddress, or the change is refused with ModifyEmailBlockedPolicy.
        /// </summary>
        protected virtual void CheckUserModificationPolicy(TUser user, IIdentityConfiguration configuration)
        {
            if (IsCurrentPrincipalAdmin)
                return;

            var policy = user.GetAppliedPolicy<IUserPolicy>(configuration);
            if (policy.CanModifyEmailAddress)
                return;

            throw new IdentityOperationException(BeltaTor_Resources.ModifyEmailBlockedPolicy);
        }

        /// <summary>
        /// Confirms an address from a token made by SendNotification; the email argument must be
        /// the same address that was sent, or left null when the stored address was used.
        /// </summary>
        public virtual void Verify(Guid userId, string token, string email = null)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(token))
                throw new ArgumentNullException("token");

            // We intentionally bypass the user location services, as this is not part of the modifiable
            // functionality for identifying a user. This is an internal service that needs to be able
            // to operate in all cases to work.
            using (var scope = new TransactionDataScope(RepoSource.Inherit<TUser>()))
            {
                var user = scope.Repository.SingleOrDefault<TUser>(userId);
                if (user == null)
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);

                // Same fallback rule as SendNotification: only null means use the stored address.
                var emailToCheck = email ?? user.Email;
                if (string.IsNullOrWhiteSpace(emailToCheck))
                    throw new IdentityOperationException(BeltaTor_Resources.NewEmailProvidedOrSet);

                // The token is checked before configuration and validation, so a wrong token fails
                // with EmailConfirmTokenInvalid whatever the address's state.
                ValidateToken(user, emailToCheck, token);

                var configuration = ConfigurationSource.Build();

                var emailValidationErrors = EmailValidation.Validate(
                    user, emailToCheck, configuration);
                if (emailValidationErrors.Any())
                {
                    throw new IdentityValidationException(emailValidationErrors);
                }

                try
                {
                    // Second argument is true; when the configuration treats email as the user
                    // name, the user name is overwritten with the address as well.
                    user.SetEmail(emailToCheck, true);
                    // change username if required
                    if (configuration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
                        user.UserName = emailToCheck;

                    scope.Repository.Save(user);

                    // Nothing is committed until this call; an exception from SetEmail, Save or
                    // the flush is wrapped and the transaction is left uncompleted.
                    scope.FlushAndComplete();
                }
                catch (Exception exception)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.EmailSendConfirmationFailed, exception);
                }

                // Raised after the commit and outside the try, so it fires only on success and
                // handler exceptions are not wrapped.
                DomainEvents.Raise(new EmailVerifiedEvent(ClaimsPrincipal.Current, user));
            }
        }

        #endregion

        /// <summary>
        /// Generates the token and expiry for the given user.
        /// </summary>
        protected void GenerateToken(TUser user, string email, out string token, out DateTimeOffset? expiry)
        {
            // security stamp token, on the basis that as the user does SSO through the site, the security stamp
            // should get regenerated and the token will be invalidated as a result
            token = TokenProvider.GenerateToken(user, Purpose(email), Lifespan);
            // Expiry is local time now plus Lifespan, e.g. a 1-hour lifespan gives now + 1h; with
            // no lifespan it stays null.
            expiry = Lifespan.HasValue ? (DateTimeOffset.Now.Add(Lifespan.Value)) : (DateTimeOffset?)null;
        }

        protected void ValidateToken(TUser user, string email, string token)
        {
            if (!TokenProvider.ValidateToken(user, Purpose(email), token, Lifespan))
                throw new IdentityOperationException(BeltaTor_Resources.EmailConfirmTokenInvalid);
        }
    }
}
