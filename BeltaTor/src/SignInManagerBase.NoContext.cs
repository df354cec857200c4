/*
 * Runs the sign-in paths through one chain: find the user in a transactional repository scope,
 * check account status, check the credential, then decide whether a step is still pending
 * (two-factor enrollment, a two-factor token or a password change). Each step returns a result
 * string, and later steps run only while it is "Success". On full success a verified identity is
 * built, passed to the abstract SignInIdentity and announced with a domain event. A pending step
 * instead yields a partially verified identity, which subclasses store and later reload for
 * SignInVerifyAdditional or SignInTwoFactor. The VerifyPassword methods reuse the chain to return
 * an identity with an expiry claim instead of signing in.
 */
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Events.SignIn;
using BeltaTor.Exceptions;
using BeltaTor.Model;
using BeltaTor.TwoFactor;
using Pleasant.Logging;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System;
using System.Collections.Generic;

namespace BeltaTor
{
	/// <summary>
	/// TUser and TPolicy are the concrete user and policy types; subclasses supply the two
	/// authentication types and the storage of signed-in and partially verified identities through
	/// the abstract members.
	/// </summary>
	public abstract class SignInManagerBase<TUser, TPolicy> : ISignInManager where TUser : class, IUser where TPolicy : class, IUserPolicy
	{
		/// <summary>
		/// Built again on each sign-in call, so configuration changes apply to the next attempt
		/// without recreating the manager.
		/// </summary>
		private readonly IIdentityConfigurationSource _configurationSource;

		/// <summary>
		/// Authentication type of fully verified identities; SignOut also uses it to pick the
		/// identity it reports.
		/// </summary>
		protected abstract string SignInAuthenticationType { get; }

		/// <summary>
		/// Authentication type of the partially verified identities made by
		/// CreatePartiallyVerifiedIdentity, kept apart from the full sign-in type.
		/// </summary>
		protected abstract string PartiallyVerifiedAuthenticationType { get; }

		protected IUserLocator<TUser> UserLocator { get; private set; }

		protected IUserManager UserManager { get; private set; }

		protected IDirectoryManager DirectoryManager { get; private set; }

		protected ITwoFactorProviderList TwoFactorProviders { get; private set; }

		protected IClaimsIdentityFactory ClaimsIdentityFactory { get; private set; }

		/// <summary>
		/// All six dependencies are required; a null one throws ArgumentNullException here instead
		/// of failing later during sign-in.
		/// </summary>
		protected SignInManagerBase(IIdentityConfigurationSource configurationSource, IUserLocator<TUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager, ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory)
		{
			if (configurationSource == null)
			{
				throw new ArgumentNullException("configurationSource");
			}
			if (userLocator == null)
			{
				throw new ArgumentNullException("userLocator");
			}
			if (userManager == null)
			{
				throw new ArgumentNullException("userManager");
			}
			if (directoryManager == null)
			{
				throw new ArgumentNullException("directoryManager");
			}
			if (twoFactorProviders == null)
			{
				throw new ArgumentNullException("twoFactorProviders");
			}
			if (claimsIdentityFactory == null)
			{
				throw new ArgumentNullException("claimsIdentityFactory");
			}
			this._configurationSource = configurationSource;
			UserLocator = userLocator;
			UserManager = userManager;
			DirectoryManager = directoryManager;
			TwoFactorProviders = twoFactorProviders;
			this.ClaimsIdentityFactory = claimsIdentityFactory;
		}

		/// <summary>
		/// Signs in a user the caller has already resolved: only the account status is checked, and
		/// the status string is returned whether or not sign-in happened.
		/// </summary>
		public string SignIn(IUser user, bool rememberUser)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}
			IIdentityConfiguration configuration = _configurationSource.Build();
			// Converts the caller's IUser to TUser so the typed policy and identity helpers can be
			// used.
			TUser tUser = EntityConverter.Convert<TUser>(user);
			string verificationStatus = ExecuteVerifyStatus(tUser, configuration);
			if (verificationStatus == "Success")
			{
				TPolicy policy = GetActivePolicyFor(tUser, configuration);
				ClaimsIdentity identity = CreateVerifiedIdentity(tUser, this.SignInAuthenticationType);
				SignInIdentity(identity, rememberUser, false, policy, configuration);
				DomainEvents.Raise(new SignInEvent(identity, tUser));
			}
			return verificationStatus;
		}

		/// <summary>
		/// Resumes a sign-in from the partially verified identity stored by an earlier attempt,
		/// re-running the status and additional checks with that identity as previousIdentity.
		/// </summary>
		public string SignInVerifyAdditional(bool rememberUser)
		{
			string text = "VerificationFailure";
			ClaimsIdentity claimsIdentity = this.LoadVerificationIdentity();
			if (claimsIdentity == null)
			{
				return text;
			}
			Guid? userId = claimsIdentity.GetUserId();
			// A missing user id claim becomes Guid.Empty, so both cases fail with
			// VerificationFailure.
			Guid guid = userId.HasValue ? userId.GetValueOrDefault() : Guid.Empty;
			if (guid == Guid.Empty)
			{
				return text;
			}
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				TUser tUser = this.UserLocator.GetUser(transactionDataScope.Repository, guid, true);
				text = this.ExecuteVerifyStatus(tUser, identityConfiguration);
				if (text == "Success")
				{
					ClaimsIdentity claimsIdentity2 = null;
					TPolicy activePolicyFor = this.GetActivePolicyFor(tUser, identityConfiguration);
					// Passing the stored identity lets ExecuteVerifyAdditional skip the two-factor
					// token step when that identity was issued for EnrollTwoFactor.
					text = this.ExecuteVerifyAdditional(tUser, activePolicyFor, out claimsIdentity2, claimsIdentity);
					if (text == "Success")
					{
						claimsIdentity2 = this.CreateVerifiedIdentity(tUser, this.SignInAuthenticationType);
						this.SignInIdentity(claimsIdentity2, rememberUser, false, activePolicyFor, identityConfiguration);
						DomainEvents.Raise(new SignInEvent(claimsIdentity2, tUser));
					}
					else if (claimsIdentity2 != null)
					{
						// Replaces the stored identity with the new partial one, so the next
						// resume continues from the step that is now pending.
						this.StoreVerificationIdentity(claimsIdentity2);
					}
				}
				// No return exits this scope early, so changes made to the user during
				// verification are always flushed and the transaction completed.
				transactionDataScope.FlushAndComplete();
			}
			return text;
		}

		/// <summary>
		/// The identity is captured before ExecuteSignOut runs so the event can describe it;
		/// SignOutEvent is raised only when an authenticated identity of the sign-in type was
		/// found.
		/// </summary>
		public void SignOut()
		{
			IIdentity identity = null;
			if (ClaimsPrincipal.Current != null)
			{
				identity = ClaimsPrincipal.Current.Identities.FirstOrDefault((ClaimsIdentity i) => i.IsAuthenticated && i.AuthenticationType == SignInAuthenticationType);
			}
			ExecuteSignOut();
			if (identity != null)
			{
				DomainEvents.Raise(new SignOutEvent(identity));
			}
		}

		/// <summary>
		/// Returns ADLongUsernameFailure only when every inner exception is exactly
		/// ActiveDirectoryUsernameTooLongException, otherwise ImportFailure. All() is true on an
		/// empty InnerExceptions list, so that case also gives ADLongUsernameFailure.
		/// </summary>
		protected virtual string ProcessAggregateImportException(AggregateException exception)
		{
			SignInManagerBase<TUser, TPolicy>.Log.Error(exception);
			if (exception.InnerExceptions.All((Exception ex) => ex.GetType() == typeof(ActiveDirectoryUsernameTooLongException)))
			{
				return "ADLongUsernameFailure";
			}
			return "ImportFailure";
		}

		/// <summary>
		/// A user not found locally is imported from the directory with the same credentials, but
		/// only when directory support is Enabled and manual confirmation is off; otherwise the
		/// result is VerificationFailure.
		/// </summary>
		public string SignInPassword(string userName, string password, bool rememberUser)
		{
			if (string.IsNullOrWhiteSpace(userName))
			{
				throw new ArgumentNullException("userName");
			}
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				string text = "VerificationFailure";
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				TUser tUser = this.UserLocator.FindByName(transactionDataScope.Repository, userName, true);
				if (tUser == null)
				{
					DirectoryImportUserResult directoryImportUserResult = null;
					try
					{
						if (identityConfiguration.DirectorySupportStatus == DirectorySupportStatus.Enabled && !identityConfiguration.ManualConfirmationRequired)
						{
							directoryImportUserResult = this.DirectoryManager.ImportUser(userName, password);
						}
					}
					catch (AggregateException ex)
					{
						// Import errors become a result string rather than an exception; this
						// return leaves the scope without FlushAndComplete.
						return ProcessAggregateImportException(ex);
					}
					if (directoryImportUserResult == null)
					{
						return text;
					}
					if (!directoryImportUserResult.Succeeded)
					{
						SignInManagerBase<TUser, TPolicy>.Log.Error("Unable to auto-import user.", directoryImportUserResult.Error);
						return "ImportFailure";
					}
					tUser = directoryImportUserResult.Result<TUser>();
				}
				if (tUser == null)
				{
					return text;
				}
				// Status is checked before the password, so a disabled or locked-out account gets
				// its status result without a password attempt or an AccessFailed record.
				text = ExecuteVerifyStatus(tUser, identityConfiguration);
				if (text == "Success")
				{
					text = ExecuteVerifyPassword_SignInResult(tUser, password);
				}
				if (text == "Success")
				{
					ClaimsIdentity identity = null;
					TPolicy activePolicyFor = GetActivePolicyFor(tUser, identityConfiguration);
					// previousIdentity is null, so a fresh password sign-in never skips the
					// two-factor token step.
					text = ExecuteVerifyAdditional(tUser, activePolicyFor, out identity, null);
					if (text == "Success")
					{
						identity = CreateVerifiedIdentity(tUser, this.SignInAuthenticationType);
						SignInIdentity(identity, rememberUser, false, activePolicyFor, identityConfiguration);
						DomainEvents.Raise(new SignInEvent(identity, tUser));
					}
					else if (identity != null)
					{
						// Kept so SignInTwoFactor or SignInVerifyAdditional can continue this
						// sign-in in a later call.
						StoreVerificationIdentity(identity);
					}
				}
				transactionDataScope.FlushAndComplete();
				return text;
			}
		}

		/// <summary>
		/// Only users already linked to the external login can sign in; an unknown login returns
		/// VerificationFailure and no account is created.
		/// </summary>
		public string SignInExternal(ExternalIdentity externalIdentity, bool rememberUser)
		{
			if (externalIdentity == null)
			{
				throw new ArgumentNullException("externalIdentity");
			}
			string text = "VerificationFailure";
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				TUser tUser = this.UserLocator.FindByExternalLogin(transactionDataScope.Repository, externalIdentity.Login, true);
				if (tUser == null)
				{
					return text;
				}
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				ClaimsIdentity claimsIdentity = null;
				// Runs before the status check, so anything a subclass copies from the external
				// identity counts toward status and policy.
				this.ExecuteUpdateFromExternalIdentity(tUser, identityConfiguration, externalIdentity);
				text = this.ExecuteVerifyStatus(tUser, identityConfiguration);
				TPolicy activePolicyFor = this.GetActivePolicyFor(tUser, identityConfiguration);
				if (text == "Success")
				{
					text = this.ExecuteVerifyAdditional(tUser, activePolicyFor, out claimsIdentity, null);
				}
				if (text == "Success")
				{
					claimsIdentity = this.CreateVerifiedIdentity(tUser, this.SignInAuthenticationType);
					this.SignInIdentity(claimsIdentity, rememberUser, false, activePolicyFor, identityConfiguration);
					DomainEvents.Raise(new SignInEvent(claimsIdentity, tUser));
				}
				else if (claimsIdentity != null)
				{
					this.StoreVerificationIdentity(claimsIdentity);
				}
				transactionDataScope.FlushAndComplete();
			}
			return text;
		}

		/// <summary>
		/// Completes a sign-in that stopped at RequiresTwoFactor; the stored identity must carry
		/// the TwoFactor purpose claim, so enrollment or password-change identities are rejected
		/// here.
		/// </summary>
		public string SignInTwoFactor(string provider, string token, bool rememberUser, bool rememberTwoFactor)
		{
			if (string.IsNullOrEmpty(provider))
			{
				throw new ArgumentNullException("provider");
			}
			if (string.IsNullOrEmpty(token))
			{
				throw new ArgumentNullException("token");
			}
			string text = "VerificationFailure";
			ClaimsIdentity claimsIdentity = this.LoadVerificationIdentity();
			if (claimsIdentity == null || !claimsIdentity.HasClaim("BeltaTor.PartiallyVerified", "TwoFactor"))
			{
				return text;
			}
			Guid? userId = claimsIdentity.GetUserId();
			Guid guid = userId.HasValue ? userId.GetValueOrDefault() : Guid.Empty;
			if (guid == Guid.Empty)
			{
				return text;
			}
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				TUser tUser = this.UserLocator.GetUser(transactionDataScope.Repository, guid, true);
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				text = this.ExecuteVerifyStatus(tUser, identityConfiguration);
				// Status is checked again because the account may have changed since the first
				// step; this return leaves the scope without FlushAndComplete.
				if (text != "Success")
				{
					return text;
				}
				TPolicy activePolicyFor = this.GetActivePolicyFor(tUser, identityConfiguration);
				if (this.ExecuteVerifyTwoFactorToken(tUser, activePolicyFor, claimsIdentity, provider, token))
				{
					ClaimsIdentity claimsIdentity2 = this.CreateVerifiedIdentity(tUser, this.SignInAuthenticationType);
					// Only this path passes rememberTwoFactor through; the other sign-in methods
					// pass false.
					this.SignInIdentity(claimsIdentity2, rememberUser, rememberTwoFactor, activePolicyFor, identityConfiguration);
					DomainEvents.Raise(new SignInEvent(claimsIdentity2, tUser));
				}
				else
				{
					text = "VerificationFailure";
				}
				transactionDataScope.FlushAndComplete();
			}
			return text;
		}

		/// <summary>
		/// Verifies credentials without signing in: on success identity is a verified identity of
		/// the requested authentication type; on a pending step it holds the partial identity, and
		/// otherwise null.
		/// </summary>
		public string VerifyPassword(string authenticationType, string userName, string password, out ClaimsIdentity identity)
		{
			if (string.IsNullOrEmpty(authenticationType))
			{
				throw new ArgumentNullException("authenticationType");
			}
			if (string.IsNullOrEmpty(userName))
			{
				throw new ArgumentNullException("userName");
			}
			identity = null;
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				string text = "VerificationFailure";
				TUser tUser = this.UserLocator.FindByName(transactionDataScope.Repository, userName, true);
				if (tUser == null)
				{
					return text;
				}
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				text = this.ExecuteVerifyStatus(tUser, identityConfiguration);
				if (text == "Success")
				{
					text = this.ExecuteVerifyPassword_SignInResult(tUser, password);
				}
				if (text == "Success")
				{
					TPolicy activePolicyFor = this.GetActivePolicyFor(tUser, identityConfiguration);
					text = this.ExecuteVerifyAdditional(tUser, activePolicyFor, out identity, null);
					if (text == "Success")
					{
						identity = this.CreateVerifiedIdentity(tUser, authenticationType);
						// Expiry is now plus the policy's OAuthTokenTimeout in the invariant "r"
						// (RFC 1123) format; e.g. a one-hour timeout at 10:00 UTC gives a value
						// reading 11:00 GMT.
						identity.AddClaim(new Claim("BeltaTor.OAuthTokenExpiry", DateTimeOffset.UtcNow.Add(activePolicyFor.OAuthTokenTimeout).ToString("r", CultureInfo.InvariantCulture)));
						DomainEvents.Raise(new IdentityVerifiedEvent(identity, tUser));
					}
				}
				transactionDataScope.FlushAndComplete();
				return text;
			}
		}

		/// <summary>
		/// Single-call form that demands a second factor: the token is checked only when
		/// ExecuteVerifyAdditional returns RequiresTwoFactor.
		/// </summary>
		public string VerifyPasswordAndTwoFactor(string authenticationType, string userName, string password, string provider, string token, out ClaimsIdentity identity)
		{
			if (string.IsNullOrEmpty(authenticationType))
			{
				throw new ArgumentNullException("authenticationType");
			}
			if (string.IsNullOrEmpty(userName))
			{
				throw new ArgumentNullException("userName");
			}
			if (string.IsNullOrEmpty(provider))
			{
				throw new ArgumentNullException("provider");
			}
			if (string.IsNullOrEmpty(token))
			{
				throw new ArgumentNullException("token");
			}
			identity = null;
			using (TransactionDataScope transactionDataScope = new TransactionDataScope(RepoSource.New<TUser>()))
			{
				string text = "VerificationFailure";
				TUser tUser = this.UserLocator.FindByName(transactionDataScope.Repository, userName, true);
				if (tUser == null)
				{
					return text;
				}
				IIdentityConfiguration identityConfiguration = this._configurationSource.Build();
				text = this.ExecuteVerifyStatus(tUser, identityConfiguration);
				if (text == "Success")
				{
					text = this.ExecuteVerifyPassword_SignInResult(tUser, password);
				}
				if (text == "Success")
				{
					ClaimsIdentity claimsIdentity = null;
					TPolicy activePolicyFor = this.GetActivePolicyFor(tUser, identityConfiguration);
					text = this.ExecuteVerifyAdditional(tUser, activePolicyFor, out claimsIdentity, null);
					if (text == "Success")
					{
						// Success with no two-factor step becomes VerificationFailure, so this
						// method succeeds only after a token has been verified. Other pending
						// results such as RequiresPasswordChange pass through with identity left
						// null.
						text = "VerificationFailure";
					}
					else if (text == "RequiresTwoFactor")
					{
						// claimsIdentity is the partial identity just built, so only providers
						// listed in it are accepted.
						if (this.ExecuteVerifyTwoFactorToken(tUser, activePolicyFor, claimsIdentity, provider, token))
						{
							identity = this.CreateVerifiedIdentity(tUser, authenticationType);
							identity.AddClaim(new Claim("BeltaTor.OAuthTokenExpiry", DateTimeOffset.UtcNow.Add(activePolicyFor.OAuthTokenTimeout).ToString("r", CultureInfo.InvariantCulture)));
							text = "Success";
							DomainEvents.Raise(new IdentityVerifiedEvent(identity, tUser));
						}
						else
						{
							text = "VerificationFailure";
						}
					}
				}
				transactionDataScope.FlushAndComplete();
				return text;
			}
		}

		/// <summary>
		/// Overridable; the base asks the user for the policy that applies under the current
		/// configuration.
		/// </summary>
		protected virtual TPolicy GetActivePolicyFor(TUser user, IIdentityConfiguration configuration)
		{
			return user.GetAppliedPolicy<TPolicy>(configuration);
		}

		protected virtual bool ExecuteVerifyPassword(TUser user, string password)
		{
			bool isPasswordExpired = false;
			// Directory users are checked against the directory, local users against their stored
			// password.
			bool valid = user.Directory == null ? user.VerifyLocalPassword(password) : DirectoryManager.VerifyDirectoryPassword(user, password, out isPasswordExpired);
			if (!valid)
			{
				// Every wrong password is recorded through AccessFailed, which feeds the lockout
				// status that ExecuteVerifyStatus later reads.
				this.UserManager.AccessFailed(user);
			}
			return valid;
		}

		/// <summary>
		/// Directory users get DirectoryVerificationFailure so callers can tell a directory
		/// rejection from a local one.
		/// </summary>
		protected virtual string ExecuteVerifyPassword_SignInResult(TUser user, string password)
		{
			if (ExecuteVerifyPassword(user, password))
			{
				return "Success";
			}
			if (user.Directory != null)
			{
				return "DirectoryVerificationFailure";
			}
			return "VerificationFailure";
		}

		/// <summary>
		/// All four must hold: the provider exists, the partial identity lists it, it is configured
		/// for the user, and the token verifies. A valid token for an unlisted provider is still
		/// refused, and each failure counts as an access failure.
		/// </summary>
		protected virtual bool ExecuteVerifyTwoFactorToken(TUser user, IUserPolicy policy, ClaimsIdentity identity, string provider, string token)
		{
			bool valid = false;
			ITwoFactorProvider twoFactorProvider = TwoFactorProviders[provider];
			if (twoFactorProvider != null && identity.HasClaim("BeltaTor.TwoFactorProvider", provider) && twoFactorProvider.IsConfigured(user, policy) && twoFactorProvider.Verify(user, policy, token))
			{
				valid = true;
			}
			if (!valid)
			{
				this.UserManager.AccessFailed(user);
			}
			return valid;
		}

		/// <summary>
		/// Checks run in fixed priority: disabled, locked out, email confirmation, manual
		/// confirmation. Disabled yields the generic VerificationFailure, and a user needing email
		/// confirmation with no email set gets a separate result.
		/// </summary>
		protected virtual string ExecuteVerifyStatus(TUser user, IIdentityConfiguration configuration)
		{
			UserStatus currentStatus = user.GetCurrentStatus(configuration);
			if (currentStatus.IsDisabled)
			{
				return "VerificationFailure";
			}
			if (currentStatus.IsLockedOut)
			{
				return "LockedOut";
			}
			if (currentStatus.RequiresEmailConfirmation)
			{
				if (!string.IsNullOrEmpty(user.Email))
				{
					return "RequiresEmailConfirmation";
				}
				return "RequiresEmailConfirmationNoEmailSet";
			}
			if (currentStatus.RequiresManualConfirmation)
			{
				return "RequiresManualConfirmation";
			}
			return "Success";
		}

		/// <summary>
		/// Decides which step remains, in priority order: two-factor enrollment, two-factor token,
		/// password change. Providers are sorted default first, then by name, so the provider
		/// claims list the default provider first.
		/// </summary>
		protected virtual string ExecuteVerifyAdditional(TUser user, TPolicy policy, out ClaimsIdentity identity, ClaimsIdentity previousIdentity = null)
		{
			bool flag = true;
			// When resuming from an enrollment identity the token step is skipped; only the
			// enrollment and password-change checks remain.
			if (previousIdentity != null && previousIdentity.HasClaim("BeltaTor.PartiallyVerified", "EnrollTwoFactor"))
			{
				flag = false;
			}
			identity = null;
			IOrderedEnumerable<TwoFactorProviderStatus> orderedEnumerable = from x in TwoFactorProviders.GetProvidersFor(user, policy)
				orderby x.IsDefault descending, x.Provider.Name
				select x;
			List<ITwoFactorProvider> list = (from x in orderedEnumerable
				where x.IsEnabled && x.IsConfigured
				select x.Provider).ToList<ITwoFactorProvider>();
			List<ITwoFactorProvider> list2 = (from x in orderedEnumerable
				where x.AllowEnrollment
				select x.Provider).ToList<ITwoFactorProvider>();
			// Enrollment is demanded only when two-factor is required, no provider is both enabled
			// and configured, and at least one allows enrollment; with none enrollable it falls
			// through to the token check.
			if (policy.TwoFactorRequired && !list.Any<ITwoFactorProvider>() && list2.Any<ITwoFactorProvider>())
			{
				identity = CreateTwoFactorEnrollmentIdentity(user, policy, list2);
				return "RequiresTwoFactorEnrollment";
			}
			if (flag)
			{
				bool twoFactorRememberSetting = GetRememberTwoFactorSetting(user.Id);
				// Two-factor applies when the policy requires it or any usable provider exists,
				// and is skipped only when the policy allows remembering and this user's remember
				// setting is set. E.g. required, no usable and no enrollable providers, not
				// remembered: RequiresTwoFactor with no provider claims.
				if (policy.TwoFactorRequired || list.Any<ITwoFactorProvider>())
				{
					if (!policy.TwoFactorAllowRemember || !twoFactorRememberSetting)
					{
						identity = this.CreateTwoFactorIdentity(user, policy, list);
						return "RequiresTwoFactor";
					}
				}
			}
			// Checked last, so a password change is only reported once any two-factor step is done
			// or skipped.
			if (user.Info.RequiresPasswordChange)
			{
				identity = this.CreatePasswordChangeIdentity(user);
				return "RequiresPasswordChange";
			}
			return "Success";
		}

		/// <summary>
		/// Empty hook for subclasses to update the user from the external identity before
		/// verification.
		/// </summary>
		protected virtual void ExecuteUpdateFromExternalIdentity(TUser user, IIdentityConfiguration configuration, ExternalIdentity identity)
		{
		}

		/// <summary>
		/// Each full verification resets the user's lockout through UserManager before the factory
		/// builds the claims identity.
		/// </summary>
		protected virtual ClaimsIdentity CreateVerifiedIdentity(TUser user, string authenticationType)
		{
			using (IdentityContext identityContext = new IdentityContext(null))
			{
				UserManager.ResetLockout(user);
			}
			return ClaimsIdentityFactory.Build(user, authenticationType);
		}

		/// <summary>
		/// Adds the remember claim only if the policy allows it, plus one provider claim per usable
		/// provider; ExecuteVerifyTwoFactorToken later accepts only providers listed here.
		/// </summary>
		protected virtual ClaimsIdentity CreateTwoFactorIdentity(TUser user, TPolicy policy, IEnumerable<ITwoFactorProvider> providers)
		{
			ClaimsIdentity claimsIdentity = CreatePartiallyVerifiedIdentity(user, "TwoFactor");
			if (policy.TwoFactorAllowRemember)
			{
				claimsIdentity.AddClaim(new Claim("BeltaTor.TwoFactorRemember", "Allowed"));
			}
			claimsIdentity.AddClaims(from x in providers
				select new Claim("BeltaTor.TwoFactorProvider", x.Identifier));
			return claimsIdentity;
		}

		protected virtual ClaimsIdentity CreatePasswordChangeIdentity(TUser user)
		{
			return CreatePartiallyVerifiedIdentity(user, "PasswordChange");
		}

		/// <summary>
		/// Lists the providers that allow enrollment as provider claims.
		/// </summary>
		protected virtual ClaimsIdentity CreateTwoFactorEnrollmentIdentity(TUser user, TPolicy policy, IEnumerable<ITwoFactorProvider> providers)
		{
			ClaimsIdentity claimsIdentity = CreatePartiallyVerifiedIdentity(user, "EnrollTwoFactor");
			claimsIdentity.AddClaims(from x in providers
				select new Claim("BeltaTor.TwoFactorProvider", x.Identifier));
			return claimsIdentity;
		}

		/// <summary>
		/// Carries only the issuer, user id, user name and purpose claims under the partially
		/// verified type; the purpose claim is what SignInTwoFactor and ExecuteVerifyAdditional
		/// test.
		/// </summary>
		protected virtual ClaimsIdentity CreatePartiallyVerifiedIdentity(TUser user, string purpose)
		{
			ClaimsIdentity claimsIdentity = new ClaimsIdentity(this.PartiallyVerifiedAuthenticationType);
			claimsIdentity.AddClaim(new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "BeltaTor"));
			claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", user.Id.ToString()));
			claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", user.UserName));
			claimsIdentity.AddClaim(new Claim("BeltaTor.PartiallyVerified", purpose));
			return claimsIdentity;
		}

		/// <summary>
		/// Persists the fully verified identity; called only after the required checks pass, which
		/// in SignIn means the status check alone.
		/// </summary>
		protected abstract void SignInIdentity(ClaimsIdentity identity, bool rememberUser, bool rememberTwoFactor, TPolicy policy, IIdentityConfiguration config);

		protected abstract void ExecuteSignOut();

		protected abstract void StoreVerificationIdentity(ClaimsIdentity identity);

		/// <summary>
		/// Pairs with StoreVerificationIdentity to carry a partial identity between calls; a null
		/// result makes both resume methods return VerificationFailure.
		/// </summary>
		public abstract ClaimsIdentity LoadVerificationIdentity();

		/// <summary>
		/// Read by ExecuteVerifyAdditional to skip the two-factor step when the policy allows
		/// remembering.
		/// </summary>
		protected abstract bool GetRememberTwoFactorSetting(Guid userId);

		private static readonly ILog Log = LogManager.GetCurrentClassLogger();
	}
}
