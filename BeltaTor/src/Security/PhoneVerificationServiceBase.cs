using System;
using System.Linq;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Events.Security;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Support;
using BeltaTor.Validation;

namespace BeltaTor.Security
{
	/// <summary>
	/// Abstract implmentation of <see cref="IPhoneVerificationService" />.
	/// </summary>
	/// <typeparam name="TUser">The user type.</typeparam>
	/// <typeparam name="TContext">The operation context type.</typeparam>
	public abstract class PhoneVerificationServiceBase<TUser, TContext> : IPhoneVerificationService
		where TUser : class, IUser
		where TContext : class, IIdentityOperationContext
	{
		/// <summary>
		/// Gets the phone validation service.
		/// </summary>
		/// <value>
		/// The phone validation service.
		/// </value>
		protected IPhoneValidation PhoneValidation { get; }

		/// <summary>
		/// Gets the phone verification token provider.
		/// </summary>
		/// <value>
		/// The phone verification token provider.
		/// </value>
		protected IPhoneVerificationTokenProvider TokenProvider { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PhoneVerificationServiceBase{TUser, TContext}"/> class.
		/// </summary>
		/// <param name="phoneValidation">The phone validation.</param>
		/// <param name="tokenProvider">The token provider.</param>
		/// <exception cref="System.ArgumentNullException">Any provided parameter is null.</exception>
		protected PhoneVerificationServiceBase(IPhoneValidation phoneValidation, IPhoneVerificationTokenProvider tokenProvider)
		{
			PhoneValidation = phoneValidation ?? throw new ArgumentNullException(nameof(phoneValidation));
			TokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
		}

		/// <summary>
		/// When implemented by derriving classes, gets the lifespan of the phone confirmation token.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <value>
		/// A <see cref="TimeSpan"/> value representing the life span. May be <c>null</c>, indicating no expiry.
		/// </value>
		protected abstract TimeSpan? GetLifespan(TContext context);

		/// <summary>
		/// When implemented by derriving classes, sends the notification message to the user.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <param name="user">The user instance that password resetting is for.</param>
		/// <param name="phone">The phone being verified.</param>
		/// <param name="token">The token the user can use to finish confirm the resetting of their password.</param>
		/// <param name="expiry">The time the token will expire. A null value indicates no expiry.</param>
		protected abstract void SendMessage(TContext context, TUser user, string phone, string token, DateTimeOffset? expiry);

		/// <inheritdoc /> 
		public void SendNotification(IIdentityOperationContext context, Guid userId, string phone = null)
		{
			var ctx = context.Convert<TContext>();

			using (var userRepo = new DataScope(RepoSource.Inherit<TUser>()))
			{
				var user = ((DataRepositoryBase)userRepo.Repository).SingleOrDefault<TUser>(userId);

				if (user == null)
				{
					throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);
				}

				// If no phone is explicitly specified, then look for the user's default phone number.
				var newPhone = phone ?? user.Phone;

				if (string.IsNullOrWhiteSpace(newPhone))
				{
					// We either don't have a phone number or didn't specify a phone number to use.
					throw new IdentityOperationException(BeltaTor_Resources.NewPhoneOrSetVerification);
				}

				if (user.Phone != newPhone)
				{
					// the user may or may not be able to change there phone
					// check policy and services in place
					CheckUserModificationPolicy(ctx, user);
				}
				
				var validationErrors = PhoneValidation.Validate(ctx, user, newPhone);

				// if there are validation errors, bale out as someone is doing something funny
				if (validationErrors.Any())
				{
					throw new IdentityValidationException(validationErrors);
				}

				try
				{
					// generate token to send
					var contextForToken = new PhoneVerificationTokenContext { User = user, PhoneNumber = newPhone };
					// When no lifespan is configured, Lifespan keeps the default set by
					// PhoneVerificationTokenContext, and that same value is used for the expiry
					// passed to SendMessage.
					var lifeSpan = GetLifespan(ctx);

					if (lifeSpan != null)
					{
						contextForToken.Lifespan = (TimeSpan)lifeSpan;
					}

					var token = TokenProvider.Generate(contextForToken);
					// The expiry passed to SendMessage is computed separately from the token
					// provider's own timing, so the two may differ slightly.
					SendMessage(ctx, user, newPhone, token, DateTimeOffset.Now.Add(contextForToken.Lifespan));
				}
				catch (Exception ex)
				{
					throw new IdentityOperationException(BeltaTor_Resources.PhoneConfirmationSendFailed, ex);
				}
			}
		}

		/// <summary>
		/// Checks the user modification policy.
		/// </summary>
		/// <param name="context">The execution context.</param>
		/// <param name="user">The user being evaluated.</param>
		/// <exception cref="IdentityOperationException">The user may not modify their phone.</exception>
		protected virtual void CheckUserModificationPolicy(TContext context, TUser user)
		{
			// As in the email service, this checks the acting user's permission, not the target
			// user's.
			if (context.ActingUser.HasPermission(new AdministerUsersPermission()))
			{
				return;
			}

			if (user.GetAppliedPolicy<IUserPolicy>(context.Config).CanModifyPhone)
			{
				return;
			}

			throw new IdentityOperationException(BeltaTor_Resources.ModifyPhoneBlockedPolicy);
		}

		/// <inheritdoc /> 
		public void Verify(IIdentityOperationContext context, Guid userId, string token, string phone = null)
		{
			var ctx = context.Convert<TContext>();

			// The token is checked before any database access.
			if (string.IsNullOrEmpty(token))
			{
				throw new ArgumentNullException(nameof(token));
			}

			using (var userRepo = new TransactionDataScope(RepoSource.Inherit<TUser>()))
			{
				var user = ((DataRepositoryBase)userRepo.Repository).SingleOrDefault<TUser>(userId);

				if (user == null)
				{
					throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);
				}

				var newPhone = phone ?? user.Phone;

				if (string.IsNullOrWhiteSpace(newPhone))
				{
					// We either don't have a phone number or didn't specify a phone number to use.
					throw new ArgumentNullException(nameof(phone), BeltaTor_Resources.NewPhoneOrSetVerification);
				}

				// The token context must be built from the same user, phone and lifespan used when
				// sending, or validation will not match.
				var tokenContext = new PhoneVerificationTokenContext { User = user, PhoneNumber = newPhone };
				var lifeSpan = GetLifespan(ctx);

				if (lifeSpan != null)
				{
					tokenContext.Lifespan = (TimeSpan)lifeSpan;
				}

				// A false result covers both a wrong token and an expired one.
				if (!TokenProvider.Validate(tokenContext, token))
				{
					// either the token is invalid or too old
					throw new IdentityOperationException(BeltaTor_Resources.PhoneConfirmTokenInvalid);
				}

				var validationErrors = PhoneValidation.Validate(ctx, user, newPhone);

				// if there are validation errors, bale out as someone is doing something funny
				if (validationErrors.Any())
				{
					throw new IdentityValidationException(validationErrors);
				}

				try
				{
					// The validation errors above are raised unwrapped; only a failure while
					// saving is wrapped as PhoneConfirmFailed.
					user.SetPhoneNumber(newPhone, true);
					userRepo.Repository.Save(user);
					userRepo.FlushAndComplete();
				}
				catch (Exception ex)
				{
					throw new IdentityOperationException(BeltaTor_Resources.PhoneConfirmFailed, ex);
				}

				// The event is raised only after a successful commit.
				DomainEvents.Raise(new PhoneNumberVerifiedEvent(ctx, user));
			}
		}
	}
}
