/*
 * Runs the shared sign-in flows: session sign-in by user object, password, external login or
 * two-factor token, a follow-up step for partially verified users, sign-out, and two password
 * checks that return a ClaimsIdentity without starting a session. Most flows convert the context
 * to TContext, load the user inside a TransactionDataScope, and check account status first. They
 * then check the password or token, and then call ExecuteVerifyAdditional, which may return a
 * partially verified identity for two-factor, enrollment or password change. Results are string
 * codes, and "Success" gates each next step. Full success builds a verified identity, which resets
 * lockout, and hands it to the abstract SignInIdentity. Subclasses supply the authentication types
 * and decide how identities are stored or cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using MelveTec;
using Pleasant.Events.Domain;
using BeltaTor.Context;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.SignIn;
using BeltaTor.Exceptions;
using BeltaTor.Model;
using BeltaTor.TwoFactor;
using Pleasant.Logging;
using Pleasant.Extensions;

namespace BeltaTor
{
	/// <summary>
	/// Handles the main logic for user sign-in.
	/// </summary>
	/// <typeparam name="TUser">The type of user.</typeparam>
	/// <typeparam name="TPolicy">The type of policy.</typeparam>
	/// <typeparam name="TContext">The type of context.</typeparam>
	public abstract class SignInManagerBase<TUser, TPolicy, TContext> : ISignInManager
		where TUser : class, IUser
		where TPolicy : class, IUserPolicy
		where TContext : class, IIdentityOperationContext
	{
		/// <summary>
		/// Gets the authentication type used for a fully-verified <see cref="ClaimsIdentity"/>.
		/// </summary>
		protected abstract string SignInAuthenticationType { get; }

		/// <summary>
		/// Gets the authentication type used for a partially-verified <see cref="ClaimsIdentity"/>.
		/// </summary>		
		protected abstract string PartiallyVerifiedAuthenticationType { get; }

		/// <summary>
		/// Gets the log.
		/// </summary>
		protected ILog Log { get; }

		/// <summary>
		/// Gets the user locator.
		/// </summary>
		protected IUserLocator<TUser> UserLocator { get; }

		/// <summary>
		/// Gets the user manager.
		/// </summary>
		protected IUserManager UserManager { get; }

		/// <summary>
		/// Gets the directory manager.
		/// </summary>
		protected IDirectoryManager DirectoryManager { get; }

		/// <summary>
		/// Gets the two-factor provider list.
		/// </summary>
		protected ITwoFactorProviderList TwoFactorProviders { get; }

		/// <summary>
		/// Gets the claims identity factory.
		/// </summary>
		protected IClaimsIdentityFactory ClaimsIdentityFactory { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SignInManagerBase{TUser, TPolicy, TContext}"/> class.
		/// </summary>
		/// <param name="userLocator">The user locator.</param>
		/// <param name="userManager">The user manager.</param>
		/// <param name="directoryManager">The directory manager.</param>
		/// <param name="twoFactorProviders">The two-factor provider list.</param>
		/// <param name="claimsIdentityFactory">The claims identity factory.</param>
		protected SignInManagerBase(IUserLocator<TUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager, ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory)
		{
			// Each injected dependency is checked here, so later members use them without null
			// checks.
			if (userLocator == null)
				throw new ArgumentNullException("userLocator");
			if (userManager == null)
				throw new ArgumentNullException("userManager");
			if (directoryManager == null)
				throw new ArgumentNullException("directoryManager");
			if (twoFactorProviders == null)
				throw new ArgumentNullException("twoFactorProviders");
			if (claimsIdentityFactory == null)
				throw new ArgumentNullException("claimsIdentityFactory");

			this.UserLocator = userLocator;
			this.UserManager = userManager;
			this.DirectoryManager = directoryManager;
			this.TwoFactorProviders = twoFactorProviders;
			this.ClaimsIdentityFactory = claimsIdentityFactory;

			// The logger is keyed on GetType(), so it is named after the concrete subclass rather
			// than this base class.
			this.Log = LogManager.GetLogger(GetType());
		}

		/// <summary>
		/// Signs in using <see cref="IUser">IUser</see>.
		/// </summary>
		public string SignIn(IIdentityOperationContext context, IUser user, bool rememberUser)
		{
			// Only the converted user is checked for null afterwards, and a null is reported under
			// the "user" argument name.
			var nativeContext = context.Convert<TContext>();
			var nativeUser = user.Convert<TUser>();

			if (nativeUser == null)
				throw new ArgumentNullException("user");

			// Only account status is checked here, not a password, token or password-change need.
			// Callers of this overload must already have authenticated the user some other way.
			var signInResult = ExecuteVerifyStatus(nativeContext, nativeUser);

			if (signInResult == "Success")
			{
				var identity = CreateVerifiedIdentity(nativeContext, nativeUser, SignInAuthenticationType);
				var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);

				// rememberTwoFactor is always false here, because no two-factor token was verified
				// in this path.
				SignInIdentity(nativeContext, identity, policy, rememberUser, false);

				DomainEvents.Raise(new SignInEvent(nativeContext, identity, nativeUser));
			}

			return signInResult;
		}

		/// <summary>
		/// Verifies additional status (e.g. email confirmation, two-factor authentication).
		/// </summary>
		public string SignInVerifyAdditional(IIdentityOperationContext context, bool rememberUser)
		{
			var nativeContext = context.Convert<TContext>();

			// Default result, returned as is when the acting principal yields no user id.
			var signInResult = "VerificationFailure";
			// A null id from the acting principal becomes Guid.Empty, which the next check treats
			// as no user.
			var actingId = (nativeContext.ActingUser.GetUserId()) ?? Guid.Empty;

			if (actingId == Guid.Empty)
				return signInResult;

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				// The user is reloaded in this scope, so lockout resets or failed-access updates
				// made below are part of the flush at the end.
				var user = UserLocator.GetUser(scope.Repository, actingId, true);

				signInResult = ExecuteVerifyStatus(nativeContext, user);

				if (signInResult == "Success")
				{
					var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);
					ClaimsIdentity newIdentity;

					// ExecuteVerifyAdditional reads the acting principal's claims. A principal
					// holding the EnrollTwoFactor partial claim skips the two-factor prompt in
					// this call.
					signInResult = ExecuteVerifyAdditional(nativeContext, user, policy, out newIdentity);

					if (signInResult == "Success")
					{
						// This replaces the out value, which ExecuteVerifyAdditional leaves null
						// on success.
						newIdentity = CreateVerifiedIdentity(nativeContext, user, SignInAuthenticationType);
						SignInIdentity(nativeContext, newIdentity, policy, rememberUser, false);

						DomainEvents.Raise(new SignInEvent(nativeContext, newIdentity, user));
					}
					else if (newIdentity != null)
						StoreVerificationIdentity(nativeContext, newIdentity);
				}

				// Reached on every path inside the scope, so non-success status or additional
				// results are still flushed.
				scope.FlushAndComplete();
			}

			return signInResult;
		}

		/// <summary>
		/// Sign out.
		/// </summary>
		public void SignOut(IIdentityOperationContext context)
		{
			var nativeContext = context.Convert<TContext>();
			// The event is created only for authenticated principals. Anonymous callers still get
			// ExecuteSignOut but raise no event.
			SignOutEvent signOutEvt = null;

			if (nativeContext.ActingUser.Identity?.IsAuthenticated ?? false)
			{
				using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
				{
					var actingUser = UserLocator.GetUser(scope.Repository, nativeContext.ActingUser, true);

					// Updating the security stamp is skipped when the locator finds no user for
					// the principal.
					actingUser?.Info.UpdateSecurityStamp();

					scope.FlushAndComplete();
				}

				signOutEvt = new SignOutEvent(nativeContext);
			}

			// Runs for every caller, authenticated or not. The event, if any, is raised only after
			// this returns.
			ExecuteSignOut(nativeContext);

			if (signOutEvt != null)
				DomainEvents.Raise(signOutEvt);
		}

		/// <summary>
		/// Signs in using a username and password.
		/// </summary>
		public string SignInPassword(IIdentityOperationContext context, string userName, string password, bool rememberUser)
		{
			var nativeContext = context.Convert<TContext>();

			// Only userName is validated; a null password is passed on to the password check as
			// is.
			if (string.IsNullOrWhiteSpace(userName))
				throw new ArgumentNullException("userName");

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				var signInResult = "VerificationFailure";
				var user = UserLocator.FindByName(scope.Repository, userName, true);

				if (user == null)
				{
					// Stays null when directory import is not attempted, and the check below then
					// treats the name as unknown.
					DirectoryImportUserResult importResult = null;

					try
					{
						// Auto-import is tried only when directory support is enabled and manual
						// confirmation is not required.
						if (nativeContext.Config.DirectorySupportStatus == DirectorySupportStatus.Enabled && !nativeContext.Config.ManualConfirmationRequired)
							importResult = DirectoryManager.ImportUser(nativeContext, userName, password);
					}
					catch (AggregateException e)
					{
						DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
						// Returns from inside the scope before FlushAndComplete is called, as do
						// the other early returns in this branch.
						return ProcessAggregateImportException(e);
					}

					if (importResult == null)
					{
						DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
						return signInResult;
					}

					if (!importResult.Succeeded)
					{
						Log.Error("Unable to auto-import user.", importResult.Error);
						
						DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
						return "ImportFailure";
					}

					// An imported user continues through the same status, password and additional
					// checks as an existing one.
					user = importResult.Result<TUser>();
				}

				// Catches an import that succeeded but yielded no user of type TUser.
				if (user == null)
				{
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
					return signInResult;
				}

				// The order is status, then password, then additional. A locked-out user gets
				// "LockedOut" without a password check, so AccessFailed is not called for that
				// attempt.
				signInResult = ExecuteVerifyStatus(nativeContext, user);

				if (signInResult == "Success")
					signInResult = ExecuteVerifyPassword_SignInResult(nativeContext, user, password);

				if (signInResult == "Success")
				{
					var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);
					ClaimsIdentity newIdentity;

					// A non-success result here carries a partially verified identity, which is
					// stored so SignInVerifyAdditional or SignInTwoFactor can continue later.
					signInResult = ExecuteVerifyAdditional(nativeContext, user, policy, out newIdentity);

					if (signInResult == "Success")
					{
						newIdentity = CreateVerifiedIdentity(nativeContext, user, SignInAuthenticationType);
						SignInIdentity(nativeContext, newIdentity, policy, rememberUser, false);

						DomainEvents.Raise(new SignInEvent(nativeContext, newIdentity, user));
					}
					else if (newIdentity != null)
						StoreVerificationIdentity(nativeContext, newIdentity);
				}
				// Only the codes listed in ResultIsFailure raise the failure event. Results such
				// as "RequiresTwoFactor" or "RequiresEmailConfirmation" do not.
				if (ResultIsFailure(signInResult))
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));

				scope.FlushAndComplete();

				return signInResult;
			}
		}

		/// <summary>
		/// Signs in using an external identity.
		/// </summary>
		public string SignInExternal(IIdentityOperationContext context, ExternalIdentity externalIdentity, bool rememberUser)
		{
			var nativeContext = context.Convert<TContext>();

			if (externalIdentity == null)
				throw new ArgumentNullException("externalIdentity");

			var signInResult = "VerificationFailure";

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				// Only users already linked to this external login are found; no directory import
				// is tried for external sign-in.
				var user = UserLocator.FindByExternalLogin(scope.Repository, externalIdentity.Login, true);

				// An unknown login returns before any event is raised and before FlushAndComplete.
				if (user == null)
					return signInResult;

				ClaimsIdentity newIdentity = null;

				// The update runs before the status check, so its changes are flushed even when
				// sign-in then fails. The base implementation does nothing.
				ExecuteUpdateFromExternalIdentity(nativeContext, user, externalIdentity);
				signInResult = ExecuteVerifyStatus(nativeContext, user);

				// The policy is fetched even when status failed, because the identity branches
				// below need it whichever path is taken.
				var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);

				if (signInResult == "Success")
					signInResult = ExecuteVerifyAdditional(nativeContext, user, policy, out newIdentity);

				if (signInResult == "Success")
				{
					newIdentity = CreateVerifiedIdentity(nativeContext, user, SignInAuthenticationType);
					SignInIdentity(nativeContext, newIdentity, policy, rememberUser, false);

					DomainEvents.Raise(new SignInEvent(nativeContext, newIdentity, user));
				}
				else if (newIdentity != null)
					StoreVerificationIdentity(nativeContext, newIdentity);


				if (ResultIsFailure(signInResult))
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, user.UserName));

				scope.FlushAndComplete();

				return signInResult;
			}
		}

		/// <summary>
		/// Signs in with two-factor verification.
		/// </summary>
		public string SignInTwoFactor(IIdentityOperationContext context, string provider, string token, bool rememberUser, bool rememberTwoFactor)
		{
			var nativeContext = context.Convert<TContext>();

			if (string.IsNullOrEmpty(provider))
				throw new ArgumentNullException("provider");
			if (string.IsNullOrEmpty(token))
				throw new ArgumentNullException("token");

			var signInResult = "VerificationFailure";

			// Only principals whose PartiallyVerified claim is "TwoFactor" may use this. An
			// enrollment or password-change identity is rejected with "VerificationFailure".
			if (!nativeContext.ActingUser.HasClaim("BeltaTor.PartiallyVerified", "TwoFactor"))
				return signInResult;

			var actingId = (nativeContext.ActingUser.GetUserId()) ?? Guid.Empty;

			if (actingId == Guid.Empty)
				return signInResult;

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				var user = UserLocator.GetUser(scope.Repository, actingId, true);

				// Status is rechecked, because the account may have been disabled or locked since
				// the partial identity was issued.
				signInResult = ExecuteVerifyStatus(nativeContext, user);

				if (signInResult != "Success")
				{
					if (ResultIsFailure(signInResult))
						DomainEvents.Raise(new SignInFailureEvent(nativeContext, user.UserName));

					return signInResult;
				}

				var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);

				// A wrong token, an unknown provider or an unconfigured provider all count as a
				// failed access inside this call.
				if (ExecuteVerifyTwoFactorToken(nativeContext, user, policy, provider, token))
				{
					var identity = CreateVerifiedIdentity(nativeContext, user, SignInAuthenticationType);

					// This is the only flow that passes the caller's rememberTwoFactor through to
					// SignInIdentity.
					SignInIdentity(nativeContext, identity, policy, rememberUser, rememberTwoFactor);

					DomainEvents.Raise(new SignInEvent(nativeContext, identity, user));
				}
				else
					signInResult = "VerificationFailure";

				if (ResultIsFailure(signInResult))
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, user.UserName));

				scope.FlushAndComplete();
			}

			return signInResult;
		}

		/// <summary>
		/// Verifies a password without signing in.
		/// </summary>
		public string VerifyPassword(IIdentityOperationContext context, string authenticationType, string userName, string password, out ClaimsIdentity identity)
		{
			var nativeContext = context.Convert<TContext>();

			if (string.IsNullOrEmpty(authenticationType))
				throw new ArgumentNullException("authenticationType");
			if (string.IsNullOrEmpty(userName))
				throw new ArgumentNullException("userName");

			// Set first so every return leaves the out parameter defined. ExecuteVerifyAdditional
			// may later set it to a partial identity, which stays in place when the result is not
			// "Success".
			identity = null;

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				var signInResult = "VerificationFailure";
				var user = UserLocator.FindByName(scope.Repository, userName, true);

				if (user == null)
				{
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
					return signInResult;
				}

				signInResult = ExecuteVerifyStatus(nativeContext, user);

				if (signInResult == "Success")
					signInResult = ExecuteVerifyPassword_SignInResult(nativeContext, user, password);

				if (signInResult == "Success")
				{
					var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);
					signInResult = ExecuteVerifyAdditional(nativeContext, user, policy, out identity);

					if (signInResult == "Success")
					{
						// Uses the caller's authenticationType instead of
						// SignInAuthenticationType, and no session is created.
						identity = CreateVerifiedIdentity(nativeContext, user, authenticationType);
						// Expiry is the current UTC time plus the policy's OAuthTokenTimeout, in
						// the invariant "r" (RFC 1123) pattern. For example, a 30-minute timeout
						// issued at 10:00 UTC gives 10:30 GMT in that format.
						identity.AddClaim(new Claim("BeltaTor.OAuthTokenExpiry", DateTimeOffset.UtcNow.Add(policy.OAuthTokenTimeout).ToString("r", CultureInfo.InvariantCulture)));
						// Raises IdentityVerifiedEvent rather than SignInEvent, since nothing is
						// signed in.
						DomainEvents.Raise(new IdentityVerifiedEvent(nativeContext, identity, user));
					}
				}

				if (ResultIsFailure(signInResult))
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, user.UserName));

				scope.FlushAndComplete();

				return signInResult;
			}
		}

		/// <summary>
		/// Verifies a password and two-factor token without signing in.
		/// </summary>
		public string VerifyPasswordAndTwoFactor(IIdentityOperationContext context, string authenticationType, string userName, string password, string provider, string token, out ClaimsIdentity identity)
		{
			var nativeContext = context.Convert<TContext>();

			if (string.IsNullOrEmpty(authenticationType))
				throw new ArgumentNullException("authenticationType");
			if (string.IsNullOrEmpty(userName))
				throw new ArgumentNullException("userName");
			if (string.IsNullOrEmpty(provider))
				throw new ArgumentNullException("provider");
			if (string.IsNullOrEmpty(token))
				throw new ArgumentNullException("token");

			identity = null;

			using (var scope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				var signInResult = "VerificationFailure";
				var user = UserLocator.FindByName(scope.Repository, userName, true);

				if (user == null)
				{
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, userName));
					return signInResult;
				}

				signInResult = ExecuteVerifyStatus(nativeContext, user);

				if (signInResult == "Success")
					signInResult = ExecuteVerifyPassword_SignInResult(nativeContext, user, password);

				if (signInResult == "Success")
				{
					var policy = user.GetAppliedPolicy<TPolicy>(nativeContext.Config);
					ClaimsIdentity partialIdentity;

					// The partial identity is only needed to learn the result code and is not
					// returned.
					signInResult = ExecuteVerifyAdditional(nativeContext, user, policy, out partialIdentity);

					// A "Success" here means two-factor is not required. Because this method
					// insists on a token, it maps that to "VerificationFailure". Other codes, such
					// as "RequiresPasswordChange", pass through unchanged.
					if (signInResult == "Success")
						signInResult = "VerificationFailure";
					else if (signInResult == "RequiresTwoFactor")
					{
						// Reached only when two-factor is required; a good token turns the result
						// into "Success".
						if (ExecuteVerifyTwoFactorToken(nativeContext, user, policy, provider, token))
						{
							identity = CreateVerifiedIdentity(nativeContext, user, authenticationType);
							identity.AddClaim(new Claim("BeltaTor.OAuthTokenExpiry", DateTimeOffset.UtcNow.Add(policy.OAuthTokenTimeout).ToString("r", CultureInfo.InvariantCulture)));
							
							signInResult = "Success";

							DomainEvents.Raise(new IdentityVerifiedEvent(nativeContext, identity, user));
						}
						else
							signInResult = "VerificationFailure";
					}
				}

				if (ResultIsFailure(signInResult))
					DomainEvents.Raise(new SignInFailureEvent(nativeContext, user.UserName));

				scope.FlushAndComplete();

				return signInResult;
			}
		}

		/// <summary>
		/// Applies a sign-in to an identity, usually as a session cookie.
		/// </summary>
		protected abstract void SignInIdentity(TContext context, ClaimsIdentity identity, TPolicy policy, bool rememberUser, bool rememberTwoFactor);

		/// <summary>
		/// Executes a sign out.
		/// </summary>
		protected abstract void ExecuteSignOut(TContext context);

		/// <summary>
		/// Stores the identity for a user who is partially verified.
		/// </summary>
		protected abstract void StoreVerificationIdentity(TContext context, ClaimsIdentity identity);

		/// <summary>
		/// Indicates whether to remember the two-factor verification or not.
		/// </summary>
		protected abstract bool GetRememberTwoFactorSetting(TContext context, IUser user);

		/// <summary>
		/// Determines if a sign-in result is a failure result.
		/// </summary>
		protected virtual bool ResultIsFailure(string signInResult)
		{
			// Exactly these five codes count as failures. Codes that ask for a further step are
			// not failures and raise no failure event.
			return signInResult == "ADLongUsernameFailure" || signInResult == "DirectoryVerificationFailure" || signInResult == "VerificationFailure" || signInResult == "LockedOut" || signInResult == "ImportFailure";
		}

		/// <summary>
		/// Processes aggregate exceptions thrown during directory import and returns an identity verification result.
		/// </summary>
		protected virtual string ProcessAggregateImportException(AggregateException exception)
		{
			// Every import exception is logged before it is mapped to a result code.
			Log.Error(exception);

			// Matches the exact type, so subclasses do not count. All() is true for an empty
			// InnerExceptions, which also yields "ADLongUsernameFailure".
			if (exception.InnerExceptions.All(ex => ex.GetType() == typeof(ActiveDirectoryUsernameTooLongException)))
				return "ADLongUsernameFailure";

			return "ImportFailure";
		}

		/// <summary>
		/// Attempts to verify a password.
		/// </summary>
		protected virtual bool ExecuteVerifyPassword(TContext context, TUser user, string password)
		{
			bool additionalVerificationPassed;

			// Users without a Directory are checked against the local password; otherwise the
			// directory manager verifies the password.
			var verified = user.Directory == null ? user.VerifyLocalPassword(password) : DirectoryManager.VerifyDirectoryPassword(context, user, password, out additionalVerificationPassed);

			// Each failed check is recorded with the user manager, which is how repeated failures
			// can lead to the "LockedOut" status.
			if (!verified)
				UserManager.AccessFailed(context, user);

			return verified;
		}

		/// <summary>
		/// Attempts to verify a password and returns the corresponding sign-in result code.
		/// </summary>
		protected virtual string ExecuteVerifyPassword_SignInResult(TContext context, TUser user, string password)
		{
			if (ExecuteVerifyPassword(context, user, password))
				return "Success";

			// Directory users get a separate code, so a directory password failure can be told
			// apart from a local one.
			if (user.Directory != null)
				return "DirectoryVerificationFailure";

			return "VerificationFailure";
		}

		/// <summary>
		/// Attempts to verify a two-factor token.
		/// </summary>
		protected virtual bool ExecuteVerifyTwoFactorToken(TContext context, TUser user, TPolicy policy, string provider, string token)
		{
			// The provider is looked up by name, and a null verifier is treated as a failed token.
			var verifier = TwoFactorProviders[provider];

			// Short-circuit order: the provider must exist, be configured for the policy and for
			// the user before the token is checked.
			var verified = verifier != null
						&& verifier.IsConfigured(policy)
						&& verifier.IsConfigured(user)
						&& verifier.Verify(user, policy, token);

			if (!verified)
				UserManager.AccessFailed(context, user);

			return verified;
		}

		/// <summary>
		/// Attempts to verify that the user status allows for sign-in.
		/// </summary>
		protected virtual string ExecuteVerifyStatus(TContext context, TUser user)
		{
			// Checks run in a fixed order. For example, a user who is both disabled and locked out
			// gets "VerificationFailure", not "LockedOut".
			var status = user.GetCurrentStatus(context.Config);

			if (status.IsDisabled)
				return "VerificationFailure";
			if (status.IsLockedOut)
				return "LockedOut";

			if (status.RequiresEmailConfirmation)
			{
				// An empty or null email gets its own code, so the caller can ask for an address
				// instead of a confirmation.
				if (!string.IsNullOrEmpty(user.Email))
					return "RequiresEmailConfirmation";
				else
					return "RequiresEmailConfirmationNoEmailSet";
			}

			if (status.RequiresManualConfirmation)
				return "RequiresManualConfirmation";

			return "Success";
		}

		/// <summary>
		/// Attempts to verify other status concerns.
		/// </summary>
		protected virtual string ExecuteVerifyAdditional(TContext context, TUser user, TPolicy policy, out ClaimsIdentity identity)
		{
			identity = null;

			// True when the acting principal lacks the EnrollTwoFactor partial claim. Right after
			// enrollment, the two-factor prompt below is therefore skipped.
			var isPartiallyVerifiedForTwoFactor = !context.ActingUser.HasClaim("BeltaTor.PartiallyVerified", "EnrollTwoFactor");

			// Default providers come first, then by name. This query is deferred, so it is
			// enumerated again for each list below.
			var providerStatus = TwoFactorProviders.GetProvidersFor(user, policy).OrderByDescending(x => x.IsDefault).ThenBy(x => x.Provider.Name);
			var providersEnrolled = providerStatus.Where(x => x.IsEnabled && x.IsConfigured).Select(x => x.Provider).ToList();
			var providersEnrollable = providerStatus.Where(x => x.AllowEnrollment).Select(x => x.Provider).ToList();

			// Enrollment is demanded only when two-factor is required, nothing is enrolled and
			// something can be enrolled. With nothing enrollable, the next check still yields
			// "RequiresTwoFactor", with an empty provider list.
			if (policy.TwoFactorRequired && !providersEnrolled.Any() && providersEnrollable.Any())
			{
				identity = CreateTwoFactorEnrollmentIdentity(context, user, policy, providersEnrollable);
				return "RequiresTwoFactorEnrollment";
			}

			if (isPartiallyVerifiedForTwoFactor && IsTwoFactorRequired(context, user, policy, providersEnrolled))
			{
				identity = CreateTwoFactorIdentity(context, user, policy, providersEnrolled);
				return "RequiresTwoFactor";
			}

			// Password change is checked last, so a user needing both two-factor and a new
			// password gets "RequiresTwoFactor" first.
			if (user.Info.RequiresPasswordChange)
			{
				identity = CreatePasswordChangeIdentity(context, user);
				return "RequiresPasswordChange";
			}

			return "Success";
		}

		/// <summary>
		/// Determines if two-factor verification is required for the specified providers.
		/// </summary>
		protected virtual bool IsTwoFactorRequired(TContext context, TUser user, TPolicy policy, IEnumerable<ITwoFactorProvider> providers)
		{
			// Example: the policy does not require two-factor, one provider is enrolled,
			// remembering is allowed and the remember setting is true. The second clause is then
			// false, so no two-factor step is needed.
			return (policy.TwoFactorRequired || providers.Any()) && (!policy.TwoFactorAllowRemember || !GetRememberTwoFactorSetting(context, user));
		}

		/// <summary>
		/// Performs an external identity update.
		/// </summary>
		protected virtual void ExecuteUpdateFromExternalIdentity(TContext context, TUser user, ExternalIdentity identity)
		{ }

		/// <summary>
		/// Returns an extension for a fully verified identity. 
		/// </summary>
		protected virtual ClaimsIdentity CreateVerifiedIdentity(TContext context, TUser user, string authenticationType)
		{
			// Lockout is reset on every full verification, clearing failed attempts recorded by
			// AccessFailed.
			UserManager.ResetLockout(context, user);

			return ClaimsIdentityFactory.Build(user, authenticationType);
		}

		/// <summary>
		/// Returns an extension for a partially verified identity for two-factor sign-in.
		/// </summary>
		protected virtual ClaimsIdentity CreateTwoFactorIdentity(TContext context, TUser user, TPolicy policy, IEnumerable<ITwoFactorProvider> providers)
		{
			// The "TwoFactor" purpose is the claim value SignInTwoFactor requires.
			var identity = CreatePartiallyVerifiedIdentity(context, user, "TwoFactor");

			// This claim is added only when the policy lets the two-factor result be remembered.
			if (policy.TwoFactorAllowRemember)
				identity.AddClaim(new Claim("BeltaTor.TwoFactorRemember", "Allowed"));

			// Adds one provider claim per enrolled provider, in the default-first, name order
			// built in ExecuteVerifyAdditional.
			identity.AddClaims(providers.Select(x => new Claim("BeltaTor.TwoFactorProvider", x.Identifier)));

			return identity;
		}

		/// <summary>
		/// Returns an extension for a partially verified identity for password change.
		/// </summary>
		protected virtual ClaimsIdentity CreatePasswordChangeIdentity(TContext context, TUser user)
		{
			var identity = CreatePartiallyVerifiedIdentity(context, user, "PasswordChange");

			return identity;
		}

		/// <summary>
		/// Returns an extension for a partially verified identity for two-factor enrollment.
		/// </summary>
		protected virtual ClaimsIdentity CreateTwoFactorEnrollmentIdentity(TContext context, TUser user, TPolicy policy, IEnumerable<ITwoFactorProvider> providers)
		{
			// The "EnrollTwoFactor" purpose makes ExecuteVerifyAdditional skip the two-factor
			// prompt on the next verification.
			var identity = CreatePartiallyVerifiedIdentity(context, user, "EnrollTwoFactor");

			// Lists the enrollable providers rather than the enrolled ones.
			identity.AddClaims(providers.Select(x => new Claim("BeltaTor.TwoFactorProvider", x.Identifier)));

			return identity;
		}

		/// <summary>
		/// Returns an extension for a partially verified identity.
		/// </summary>
		protected virtual ClaimsIdentity CreatePartiallyVerifiedIdentity(TContext context, TUser user, string purpose)
		{
			// The subclass's partial authentication type keeps these identities apart from fully
			// verified ones.
			var identity = new ClaimsIdentity(PartiallyVerifiedAuthenticationType);

			// The identity-provider claim is always "BeltaTor" for partial identities.
			identity.AddClaim(new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "BeltaTor"));
			// The user id goes in NameIdentifier so later steps can find the user again from the
			// acting principal.
			identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()));
			identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName));

			// The purpose value is what SignInTwoFactor and ExecuteVerifyAdditional test with
			// HasClaim.
			identity.AddClaim(new Claim("BeltaTor.PartiallyVerified", purpose));

			return identity;
		}
	}
}
