using System;
using System.Linq;
using NHibernate.Linq;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.DirectoryServices;
using BeltaTor.Encryption;
using BeltaTor.Events.Security;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Support;
using BeltaTor.Validation;
using Pleasant.Logging;
using Pleasant.Validation;

namespace BeltaTor.Security
{
	/// <summary>
	/// Default abstract implementation of a password reset service.
	/// </summary>
	public abstract class PasswordResetServiceBase<TUser, TContext> : IPasswordResetService
		where TUser : class, IUser
		where TContext : class, IIdentityOperationContext, ITransformableContext<TContext, System.Security.Principal.IIdentity>, IDisposable
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Gets the password validation service.
		/// </summary>
		/// <value>
		/// The password validation service.
		/// </value>
		protected IPasswordValidation PasswordValidation { get; }

		/// <summary>
		/// Gets the user location service.
		/// </summary>
		/// <value>
		/// The user location service.
		/// </value>
		protected IUserLocator<TUser> UserLocator { get; }

		/// <summary>
		/// Gets the directory connection factory.
		/// </summary>
		/// <value>
		/// The directory connection factory.
		/// </value>
		protected IDirectoryConnectionFactory DirectoryConnectionFactory { get; }

		/// <summary>
		/// Gets the password reset token provider.
		/// </summary>
		/// <value>
		/// The password reset token provider.
		/// </value>
		protected IPasswordResetTokenProvider TokenProvider { get; }

		/// <summary>
		/// Gets the identity factory for building new identity contexts.
		/// </summary>
		/// <value>
		/// The identity factory.
		/// </value>
		protected IClaimsIdentityFactory IdentityFactory { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordResetServiceBase{TUser, TContext}"/> class.
		/// </summary>
		/// <param name="passwordValidation">The password validation.</param>
		/// <param name="userLocator">The user locator.</param>
		/// <param name="directoryConnectionFactory">The directory connection factory.</param>
		/// <param name="tokenProvider">The password reset token provider.</param>
		/// <param name="identityFactory">The identity factory.</param>
		/// <exception cref="ArgumentNullException">Any provided parameter is null.</exception>
		protected PasswordResetServiceBase(
			IPasswordValidation passwordValidation, 
			IUserLocator<TUser> userLocator, 
			IDirectoryConnectionFactory directoryConnectionFactory, 
			IPasswordResetTokenProvider tokenProvider, 
			IClaimsIdentityFactory identityFactory)
		{
			PasswordValidation = passwordValidation ?? throw new ArgumentNullException(nameof(passwordValidation));
			UserLocator = userLocator ?? throw new ArgumentNullException(nameof(userLocator));
			DirectoryConnectionFactory = directoryConnectionFactory ?? throw new ArgumentNullException(nameof(directoryConnectionFactory));
			TokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
			IdentityFactory = identityFactory ?? throw new ArgumentNullException(nameof(identityFactory));
		}

		/// <summary>
		/// When implemented by derriving classes, gets the lifespan of the password reset token.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <returns>A <see cref="TimeSpan"/> value representing the life span.</returns>
		protected abstract TimeSpan GetLifespan(TContext context);

		/// <summary>
		/// When implemented by derriving classes, sends the notification message to the user.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <param name="user">The user instance that password resetting is for.</param>
		/// <param name="token">The token the user can use to finish confirm the resetting of their password.</param>
		/// <param name="expiry">The time the token will expire. A null value indicates no expiry.</param>
		protected abstract void SendMessage(TContext context, TUser user, string token, DateTimeOffset? expiry);

		/// <summary>
		/// When implemented by derriving classes, send an error message to the user.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <param name="user">The user instance the failure is for.</param>
		/// <param name="message">The failure message.</param>
		protected abstract void SendErrorMessage(TContext context, TUser user, string message);

		/// <inheritdoc/>
		public virtual void SendNotification(IIdentityOperationContext context, string email)
		{
			// Converting first means a context of the wrong type fails here, before any lookup or
			// early return.
			var ctx = context.Convert<TContext>();

			// A missing or malformed address returns quietly rather than throwing, so callers see
			// the same result as for a valid request.
			if (string.IsNullOrEmpty(email) || !DataValidation.Email.CheckEmailAddress(email))
			{
				return;
			}

			using (var repo = new TransactionDataScope(RepoSource.Inherit<TUser>()))
			{
				// The false argument is passed through to the locator; a null result is treated
				// exactly like an unknown address.
				var user = UserLocator.FindByEmail(repo.Repository, email, false);
				if (user == null)
				{
					return; // don't reveal that the user does not exist or is not confirmed
				}

				// A rejected user gets no token, and the method still returns normally, so the
				// caller cannot tell success from refusal.
				if (!ValidateUser(ctx, user))
				{
					return;
				}

				// Directory users normally keep no local hash, so every ticket issued to them
				// would carry the same null OldPasswordHash and stay valid until expiry. A random
				// value here gives this ticket a hash that the next successful reset clears again.
				if (user.Directory != null && user.Info.PasswordHash == null)
				{
					user.Info.PasswordHash = Guid.NewGuid().ToString(); // a bogus passwordHash to prevent legacy password reset tokens from being used
					// The placeholder hash must be committed before the ticket copies it;
					// otherwise DoResetPassword would load the old null and reject the token.
					repo.FlushAndComplete();
				}

				// OldPasswordHash ties the token to the current password, so once the password
				// changes, every earlier token for this user stops matching.
				var ticket = new PasswordResetTicket
				{
					UserId = user.Id,
					OldPasswordHash = user.Info.PasswordHash,
					ExpiryDate = DateTimeOffset.Now.Add(GetLifespan(ctx))
				};
				var token = TokenProvider.Generate(ticket);

				// Send failures are logged and swallowed so the response does not differ between
				// accounts that exist and accounts that do not.
				try
				{
					SendMessage(ctx, user, token, ticket.ExpiryDate);
				}
				catch (Exception ex)
				{
					Log.Error("Unable to send password reset notification.", ex);
				}
			}
		}

		/// <inheritdoc/>
		public virtual void ResetPassword(IIdentityOperationContext context, string token, string newPassword)
		{
			var ctx = context.Convert<TContext>();

			// A null ticket means the token failed validation; expiry is checked separately in
			// DoResetPassword.
			var ticket = TokenProvider.Validate(token);
			if (ticket == null)
			{
				throw new IdentityOperationException(BeltaTor_Resources.InvalidPasswordResetToken);
			}

			using (var repoScope = new DataScope())
			{
				var user = ((DataRepositoryBase)repoScope.Repository).SingleOrDefault<TUser>(ticket.UserId);
				// The reset runs under a context built for the target user, since the caller is
				// usually anonymous. That context is disposed in the finally block whether the
				// reset succeeds or fails.
				var userContext = ctx.Transform(IdentityFactory.Build(user, "Email Validation"));

				try
				{
					DoResetPassword(userContext, ticket, newPassword);
					DomainEvents.Raise(new PasswordResetEvent(userContext, user));
				}
				catch (Exception)
				{
					// The failure event is raised for every exception, including validation
					// errors, and the exception is then rethrown unchanged.
					DomainEvents.Raise(new PasswordResetFailedEvent(userContext, user));
					throw;
				}
				finally
				{
					userContext?.Dispose();
				}
			}
		}

		/// <summary>
		/// Resets the password.
		/// </summary>
		/// <param name="context">The execution context.</param>
		/// <param name="ticket">The password reset ticket.</param>
		/// <param name="newPassword">The new password.</param>
		/// <exception cref="IdentityOperationException">The ticket is expired or server side validation fails.</exception>
		protected virtual void DoResetPassword(TContext context, PasswordResetTicket ticket, string newPassword)
		{
			// An expired ticket reports the same message as a forged one, so callers cannot tell
			// the two cases apart.
			if (ticket.Expired)
			{
				throw new IdentityOperationException(BeltaTor_Resources.InvalidPasswordResetToken);
			}

			using (var scope = new TransactionDataScope(RepoSource.Inherit<TUser>()))
			{
				var user = UserLocator.GetUser(scope.Repository, ticket.UserId, eagerLoadDirectory: true);

				// A hash mismatch means the password changed after the token was issued, so the
				// token is treated as already used or superseded.
				if (user.Info.PasswordHash != ticket.OldPasswordHash)
				{
					throw new IdentityOperationException(BeltaTor_Resources.InvalidPasswordResetToken);
				}

				// Eligibility is checked again at redemption because email confirmation or
				// directory permissions may have changed since the token was sent.
				if (!ValidateUser(context, user))
				{
					throw new IdentityOperationException(BeltaTor_Resources.UserInvalidPasswordReset);
				}

				if (user.Directory != null)
				{
					// The hash is cleared before PasswordValidation runs, so validation treats a
					// directory user as having no local password.
					user.Info.PasswordHash = null; // this forces the password into the directory and not the local DB. 
				}

				var v = PasswordValidation.Validate(context, user, newPassword);
				if (v.Any())
				{
					throw new IdentityValidationException(v);
				}

				try
				{
					if (user.Directory == null)
					{
						user.SetLocalPassword(newPassword);
					}
					else
					{
						SetDirectoryPassword(user, newPassword, context.Config);
						// Cleared again after the directory write so no local hash is stored for
						// directory users. The next reset then goes through the placeholder step
						// in SendNotification.
						user.Info.PasswordHash = null;
					}

					// Lockout and security stamp are updated only after the password is set, and
					// they are saved in the same flush.
					user.Info.ResetLockout();
					user.Info.UpdateSecurityStamp();

					scope.Repository.Save(user);
					scope.FlushAndComplete();
				}
				catch (Exception ex)
				{
					Log.Error(string.Format("Failed to reset password for user {0}", user.DirectoryQualifiedName()), ex);
					// Any save or directory error is wrapped in a generic failure, and the scope
					// is left uncompleted so nothing is committed.
					throw new IdentityOperationException(BeltaTor_Resources.PasswordResetFailure, ex);
				}
			}
		}

		/// <summary>
		/// Validates the user for resetting the users password.
		/// </summary>
		/// <param name="context">The execution context.</param>
		/// <param name="user">The user being evaluated.</param>
		/// <returns><c>true</c> if validation succeeds; otherwise, <c>false</c>.</returns>
		protected virtual bool ValidateUser(TContext context, TUser user)
		{
			// Only confirmed addresses can receive reset tokens; this blocks resets to an address
			// the user never proved they own.
			if (!user.Info.EmailConfirmed)
			{
				Log.WarnFormat("User {0} attempted to reset password with unconfirmed email [{1}].", user.UserName, user.Email);
				return false;
			}

			if (user.Directory != null)
			{
				// Both the global setting and the per-directory setting must allow changes; either
				// one alone is enough to deny.
				if (!(context.Config.AllowDirectoryUserPasswordChanges && user.Directory.AllowPasswordChanges))
				{
					Log.WarnFormat("Directory user {0} attempted to reset password.", user.DirectoryQualifiedName());
					// Only the directory denial notifies the user; the other refusals are only
					// logged.
					SendErrorMessage(context, user, BeltaTor_Resources.PermissionDeniedResetPassword);
					return false;
				}
			}
			else
			{
				if (!user.HasLocalPassword())
				{
					Log.WarnFormat("User {0} attempted to reset password with no local password set.", user.DirectoryQualifiedName());
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets the directory password.
		/// </summary>
		/// <param name="user">The user being evaluated.</param>
		/// <param name="newPassword">The new password.</param>
		/// <param name="configuration">The configuration.</param>
		/// <exception cref="IdentityOperationException">An error occurs while setting the directory password.</exception>
		protected virtual void SetDirectoryPassword(TUser user, string newPassword, IIdentityConfiguration configuration)
		{
			configuration.ThrowIfDirectorySupportCrippled();

			using (var connection = DirectoryConnectionFactory.CreateDirectoryConnection(user.Directory, configuration))
			{
				// Bind(null) is passed no user credentials. If the bind fails, the password is
				// never attempted.
				if (connection.Bind(null))
				{
					connection.SetPassword(user, null, newPassword);
				}
				else
				{
					throw new IdentityOperationException(BeltaTor_Resources.DirectoryBindFailed);
				}
			}
		}
	}
}
