/*
 * Confirms a user's phone number in two steps. SendNotification loads the user, picks the number,
 * checks the modification policy if the number is new, runs PhoneValidation, then makes a token
 * tied to that number and hands it to the subclass's SendMessage. Verify later reloads the user
 * inside a transaction, checks the token against the same purpose and Lifespan, validates again,
 * and saves the number as confirmed before raising PhoneNumberVerifiedEvent. Because the token
 * purpose includes the number, a token sent for one number is rejected for any other. Subclasses
 * supply Lifespan and SendMessage.
 */
using System;
using System.Linq;
using System.Security.Claims;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Events.Security;
using BeltaTor.Model;
using BeltaTor.Validation;
using Pleasant.Logging;

namespace BeltaTor.Security
{
    public abstract class PhoneVerificationServiceBase<TUser> : IPhoneVerificationService
        where TUser : class, IUser
    {
        static readonly ILog Log = LogManager.GetCurrentClassLogger();

        protected IIdentityConfigurationSource ConfigurationSource { get; private set; }
        protected IPhoneValidation PhoneValidation { get; private set; }
        protected ISecurityTokenProvider TokenProvider { get; private set; }
        /// <summary>
        /// Null gives the token provider no lifespan and leaves the reported expiry null.
        /// </summary>
        protected abstract TimeSpan? Lifespan { get; }

        /// <summary>
        /// Overridable. By default it is false when there is no current ClaimsPrincipal or it lacks
        /// AdministerUsersPermission.
        /// </summary>
        protected virtual bool IsCurrentPrincipalAdmin
        {
            get
            {
                var principal = ClaimsPrincipal.Current;
                return (principal != null && principal.HasPermission(new AdministerUsersPermission()));
            }
        }

        protected PhoneVerificationServiceBase(IIdentityConfigurationSource configurationSource, IPhoneValidation phoneValidation, ISecurityTokenProvider tokenProvider)
        {
            if (configurationSource == null) { throw new ArgumentNullException("configurationSource"); }
            if (phoneValidation == null) { throw new ArgumentNullException("phoneValidation"); }
            if (tokenProvider == null) { throw new ArgumentNullException("tokenProvider"); }

            ConfigurationSource = configurationSource;
            PhoneValidation = phoneValidation;
            TokenProvider = tokenProvider;
        }

        /// <summary>
        /// For phone "12345" the purpose is "ConfirmPhone:12345". The same string must come out
        /// when generating and when validating, so any formatting difference in the number yields a
        /// different purpose and the token fails.
        /// </summary>
        static string Purpose(string phone)
        {
            return "ConfirmPhone:" + phone;
        }

        #region Sending

        public void SendNotification(Guid userId, string phone = null)
        {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>()))
            {
                var user = scope.Repository.SingleOrDefault<TUser>(userId);
                if (user == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocateUser);
                }

                // An explicit phone wins over the stored one; null means resend for the current
                // number. An empty string is not null, so it does not fall back and instead fails
                // the whitespace check.
                var value = phone ?? user.Phone;
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.NewPhoneOrSetVerification);
                }

                // Built once and used for both the policy check and validation.
                var configuration = ConfigurationSource.Build();

                // if this is a new phone number, check to see if it is allowed to be changed by the current principal (per policy)
                if (user.Phone != value)
                {
                    CheckUserModificationPolicy(user, configuration);
                }

                string verificationToken = null;
                DateTimeOffset? expiry = default(DateTimeOffset?);

                // check against phoneValidation policy
                var errors = PhoneValidation.Validate(user, value, configuration);

                if (errors.Any())
                {
                    throw new IdentityValidationException(errors);
                }

                // Only token generation and sending are wrapped, reported as
                // PhoneConfirmationSendFailed with the cause as the inner exception; the policy
                // and validation exceptions above pass through unwrapped.
                try
                {
                    GenerateToken(user, value, out verificationToken, out expiry);
                    SendMessage(user, value, verificationToken, expiry);
                }
                catch (Exception exc)
                {
                    throw new IdentityOperationException(
                        Localization.BeltaTor_Resources.PhoneConfirmationSendFailed,
                        exc);
                }
            }
        }

        protected abstract void SendMessage(TUser user, string phone, string token, DateTimeOffset? expiry);

        /// <summary>
        /// Admins bypass the policy. Everyone else needs CanModifyPhone on the user's applied
        /// IUserPolicy, or the change is refused.
        /// </summary>
        protected virtual void CheckUserModificationPolicy(TUser user, IIdentityConfiguration configuration)
        {
            if (IsCurrentPrincipalAdmin)
            {
                return;
            }

            var policy = user.GetAppliedPolicy<IUserPolicy>(configuration);

            // if user can't edit account info, don't allow change
            if (policy.CanModifyPhone)
            {
                return;
            }

            throw new IdentityOperationException(Localization.BeltaTor_Resources.ModifyPhoneBlockedPolicy);
        }

        #endregion

        /// <summary>
        /// The token is checked before the phone validation runs, so a bad token is reported ahead
        /// of any validation error. An empty token is also rejected as ArgumentNullException.
        /// </summary>
        public void Verify(Guid userId, string token, string phone = null)
        {
            if (String.IsNullOrEmpty(token)) throw new ArgumentNullException("token");

            using (var scope = new TransactionDataScope(RepoSource.Inherit<TUser>()))
            {
                var user = scope.Repository.SingleOrDefault<TUser>(userId);
                if (user == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocateUser);
                }

                // Same fallback as SendNotification, but a blank value here throws
                // ArgumentNullException for "phone" instead of IdentityOperationException.
                var value = phone ?? user.Phone;
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentNullException("phone", Localization.BeltaTor_Resources.NewPhoneOrSetVerification);
                }

                ValidateToken(user, value, token);

                var validationErrors = PhoneValidation.Validate(user, value, ConfigurationSource.Build());
                if (validationErrors.Any())
                {
                    throw new IdentityValidationException(validationErrors);
                }

                try
                {
                    // The second argument marks the number as confirmed. Save, flush and
                    // completion share one try, so a failure at any of them surfaces as
                    // PhoneConfirmFailed.
                    user.SetPhoneNumber(value, true);
                    scope.Repository.Save(user);
                    scope.FlushAndComplete();
                }
                catch (Exception exc)
                {
                    throw new IdentityOperationException(
                        Localization.BeltaTor_Resources.PhoneConfirmFailed,
                        exc);
                }

                // Raised only after FlushAndComplete has returned, and still inside the scope.
                DomainEvents.Raise(new PhoneNumberVerifiedEvent(ClaimsPrincipal.Current, user));
            }
        }

        /// <summary>
        /// Expiry is computed here from DateTimeOffset.Now, for example Now plus 10 minutes when
        /// Lifespan is 10 minutes. It only informs SendMessage; enforcement rests with the token
        /// provider, which receives the same Lifespan.
        /// </summary>
        void GenerateToken(TUser user, string phone, out string token, out DateTimeOffset? expiry)
        {
            token = TokenProvider.GenerateToken(user, Purpose(phone), Lifespan);
            expiry = Lifespan.HasValue ? DateTimeOffset.Now.Add(Lifespan.Value) : default(DateTimeOffset?);
        }

        void ValidateToken(TUser user, string phone, string token)
        {
            if (!TokenProvider.ValidateToken(user, Purpose(phone), token, Lifespan))
            {
                throw new IdentityOperationException(Localization.BeltaTor_Resources.PhoneConfirmTokenInvalid);
            }
        }
    }
}
