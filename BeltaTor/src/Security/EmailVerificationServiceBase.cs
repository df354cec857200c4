using System;
using System.ComponentModel.DataAnnotations;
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
using Pleasant.Logging;

namespace BeltaTor.Security
{
	/// <summary>
	/// Abstract implementation of the <see cref="IEmailVerificationService"/> interface.
	/// </summary>
	/// <typeparam name="TUser">The user type.</typeparam>
	/// <typeparam name="TContext">The operation context type.</typeparam>
	public abstract class EmailVerificationServiceBase<TUser, TContext> : IEmailVerificationService
		where TUser : class, IUser
		where TContext : class, IIdentityOperationContext, ITransformableContext<TContext, System.Security.Principal.IIdentity>, IDisposable
	{
		/// <summary>
		/// Gets the email validation service.
		/// </summary>
		/// <value>
		/// The email validation service.
		/// </value>
		protected IEmailValidation EmailValidation { get; }

		/// <summary>
		/// Gets the email verification token provider.
		/// </summary>
		/// <value>
		/// The email verification token provider.
		/// </value>
		protected IEmailVerificationTokenProvider TokenProvider { get; }

		/// <summary>
		/// Gets the identity factory for building new identity contexts.
		/// </summary>
		/// <value>
		/// The identity factory.
		/// </value>
		protected IClaimsIdentityFactory IdentityFactory { get; }

		/// <summary>
		/// Determines if the acting user has administrative permissions.
		/// </summary>
		/// <param name="context">The current identity context.</param>
		/// <param name="user">The user.</param>
		/// <returns><c>true</c> if the acting user has administrative permissions; otherwise, <c>false</c>.</returns>
		protected virtual bool IsUserAdmin(TContext context, IUser user)
		{
			// The permission checked belongs to the acting user, not the target user, as in the
			// phone service.
			return context.ActingUser.HasPermission(new AdministerUsersPermission());
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EmailVerificationServiceBase{TUser, TContext}"/> class.
		/// </summary>
		/// <param name="emailValidation">The email validation.</param>
		/// <param name="tokenProvider">The token provider.</param>
		/// <param name="identityFactory">The identity factory.</param>
		/// <exception cref="System.ArgumentNullException">Any provided parameter is null.</exception>
		protected EmailVerificationServiceBase(IEmailValidation emailValidation, IEmailVerificationTokenProvider tokenProvider, IClaimsIdentityFactory identityFactory)
		{
			EmailValidation = emailValidation ?? throw new ArgumentNullException(nameof(emailValidation));
			TokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
			IdentityFactory = identityFactory ?? throw new ArgumentNullException(nameof(identityFactory));
		}

		/// <summary>
		/// When implemented by derriving classes, gets the lifespan of the email confirmation token.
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
		/// <param name="email">The email being verified.</param>
		/// <param name="token">The token the user can use to finish confirm the resetting of their password.</param>
		/// <param name="expiry">The time the token will expire. A null value indicates no expiry.</param>
		protected abstract void SendMessage(TContext context, TUser user, string email, string token, DateTimeOffset? expiry);

		/// <inheritdoc /> 
		public virtual void SendNotification(IIdentityOperationContext context, Guid userId, string email = null)
		{
			var ctx = context.Convert<TContext>();

			using (var userRepo = new DataScope(RepoSource.Inherit<TUser>()))
			{
				var user = ((DataRepositoryBase)userRepo.Repository).SingleOrDefault<TUser>(userId);

				if (user == null)
				{
					throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);
				}

				// With no email argument, the current address is re-verified and the policy check
				// below is skipped.
				var newEmail = email ?? user.Email;

				if (string.IsNullOrWhiteSpace(newEmail))
				{
					throw new IdentityOperationException(BeltaTor_Resources.NewEmailProvidedOrSet);
				}

				if (user.Email != newEmail)
				{
					// the user may or may not be able to change there email
					// check policy and services in place
					CheckUserModificationPolicy(ctx, user);
				}
				
				// Validation runs even when the address is unchanged, and its errors pass through
				// without being wrapped.
				var validationErrors = EmailValidation.Validate(ctx, user, newEmail);

				// if there are validation errors, bale out as someone is doing something funny
				if (validationErrors.Any())
				{
					throw new IdentityValidationException(validationErrors);
				}

				try
				{
					var expiry = GetLifespan(ctx);
					// CurrentEmail records the address held when the token was issued; Verify
					// rejects the token if that address has changed since.
					var ticket = new EmailVerificationTicket
					{
						UserId = user.Id,
						CurrentEmail = user.Email,
						EmailBeingVerified = newEmail,
						ExpiryDate = expiry == null ? (DateTimeOffset?)null : DateTimeOffset.Now.Add(expiry.Value)
					};
					var verificationToken = TokenProvider.Generate(ticket);

					// send out an email to the new email set on the account describing how to verify and change
					SendMessage(ctx, user, newEmail, verificationToken, ticket.ExpiryDate);
				}
				catch (Exception ex)
				{
					// Token or send failures become an operation error carrying the original as
					// inner exception, unlike the password reset flow, which swallows them.
					throw new IdentityOperationException(BeltaTor_Resources.EmailSendConfirmationFailed, ex);
				}
			}
		}

		/// <summary>
		/// Checks the user modification policy.
		/// </summary>
		/// <param name="context">The execution context.</param>
		/// <param name="user">The user being evaluated.</param>
		/// <exception cref="IdentityOperationException">The user may not modify their email.</exception>
		protected virtual void CheckUserModificationPolicy(TContext context, TUser user)
		{
			if (IsUserAdmin(context, user))
			{
				return;
			}

			var configuration = context.Config;

			// Non-admins can change their email only when their applied user policy allows it.
			if (user.GetAppliedPolicy<IUserPolicy>(configuration).CanModifyEmailAddress)
			{
				return;
			}

			throw new IdentityOperationException(BeltaTor_Resources.ModifyEmailBlockedPolicy);
		}

		/// <inheritdoc /> 
		public virtual void Verify(IIdentityOperationContext context, string token)
		{
			var ctx = context.Convert<TContext>();

			var emailVerificationTicket = TokenProvider.Validate(token);
			
			if (emailVerificationTicket == null)
			{
				// either the token is invalid or too old
				throw new IdentityOperationException(BeltaTor_Resources.EmailConfirmTokenInvalid);
			}
			
			using (var userRepo = new TransactionDataScope(RepoSource.Inherit<TUser>()))
			{
				var user = ((DataRepositoryBase)userRepo.Repository).SingleOrDefault<TUser>(emailVerificationTicket.UserId);

				if (user == null)
				{
					throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateUser);
				}

				// user's email must be the email the token was sent to
				// this is the important bit because tokenValidator
				// only validates the integrity of the message we don't
				// know if it is the same message we originally sent
				// after they change the email data - we then know we 
				// are trying to change the email to the right one.
				if (user.Email != emailVerificationTicket.CurrentEmail)
				{
					// prevent efficacy of replay attacks by enforcing that the current email must be the same
					throw new IdentityOperationException(BeltaTor_Resources.EmailConfirmTokenInvalid);
				}
				
				var userContext = ctx.Transform(IdentityFactory.Build(user, "Email Validation"));

				try
				{
					// Validated again at redemption because the address may have been taken or
					// become invalid since the token was sent.
					var validationErrors = EmailValidation.Validate(userContext, user, emailVerificationTicket.EmailBeingVerified);

					// if there are validation errors, bale out as someone is doing something funny
					if (validationErrors.Any())
					{
						throw new IdentityValidationException(validationErrors);
					}

					try
					{
						// The second argument passed to SetEmail is true here, because the token
						// proves ownership of the new address.
						user.SetEmail(emailVerificationTicket.EmailBeingVerified, true);

						// When email doubles as user name, both values are changed in the same
						// save so they stay in step.
						if (userContext.Config.EmailSupportStatus == EmailSupportStatus.EmailIsUserName)
						{
							user.UserName = emailVerificationTicket.EmailBeingVerified;
						}

						userRepo.Repository.Save(user);
						userRepo.FlushAndComplete();
						
					}
					catch (Exception ex)
					{
						throw new IdentityOperationException(BeltaTor_Resources.EmailSendConfirmationFailed, ex);
					}
			
					// The event is raised only after the commit, so a failed save never produces a
					// verified event.
					DomainEvents.Raise(new EmailVerifiedEvent(userContext, user));
				}
				finally
				{
					userContext?.Dispose();
				}
			}
		}
	}
}
