/*
 * Handles setup and management of an authenticator-app second factor: users configure, reset,
 * enable or disable their own, partially verified users enroll during sign-in, and holders of a
 * permission edit a policy's settings or manage a chosen user's configuration. Nearly every action
 * passes HandleIdentityAction a work delegate and a fallback delegate, and the fallback gives a
 * redirect or view. The work opens a data scope on the repository source, reads the applied
 * policy's configuration for this provider, then builds the account configuration from it with
 * Create or Update. Writes are kept only once FlushAndComplete runs, and setup posts reach that
 * call only after Provider.Verify accepts the submitted token.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.Mvc.Attributes;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.TwoFactor.Google;
using BeltaTor.TwoFactor.Google;
using Pleasant.Web.Mvc.Attributes;

namespace BeltaTor.Mvc.Controllers
{
	[RouteArea("Users")]
	public class GoogleAuthenticatorController : IdentityControllerBase
	{
		/// <summary>
		/// Its Identifier selects this provider's entry in both policy and account configurations,
		/// and its Name fills the placeholders in the alert messages.
		/// </summary>
		protected GoogleAuthenticator Provider { get; private set; }

		public GoogleAuthenticatorController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource)
			: base(identityConfigSource, mvcConfigSource)
		{
			Provider = new GoogleAuthenticator();
		}

		/// <summary>
		/// Resolves the policy that applies to a user under the identity configuration. Only the
		/// POST, enable and disable actions call it; the GET actions, AccountReset and UserReset
		/// call GetAppliedPolicy directly, so an override here does not affect those.
		/// </summary>
		[NonAction]
		protected virtual IUserPolicy GetPolicy(IUser user)
		{
			return user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
		}

		#region Self-management

		[HttpGet]
		[OverrideableRoute("~/Account/google-authenticator", Name = "TwoFactor/Account/google-authenticator")]
		[PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
		public ActionResult AccountConfigure()
		{
			// Shows the setup page with a new configuration when the user has none stored,
			// otherwise the view of the stored one; the fallback sends the user to the account
			// detail page.
			return HandleIdentityAction(
				() =>
				{
					// A read transaction scope: nothing created in this action is flushed, so the
					// new configuration only reaches the view.
					using (var dataScope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var policy = activeUser.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = activeUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier);
						if (acctConfig == null)
						{
							// Built from the policy configuration but not stored; the POST
							// overload stores a configuration only after the user proves the
							// secret with a valid token.
							acctConfig = policyConfig.Create();
							return View("AccountInitialize", VMGoogleAuthenticator_Account.FromConfigurations(Provider, policyConfig, acctConfig));
						}
						else
						{
							return View(VMGoogleAuthenticator_Account.FromConfigurations(Provider, policyConfig, acctConfig));
						}
					}
				},
				() => RedirectToAction("Detail", "Account", new { area = "" })
			);
		}

		[PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
		[HttpPost]
		[ValidateAntiForgeryToken]
		[OverrideableRoute("~/Account/google-authenticator")]
		public ActionResult AccountConfigure(VMGoogleAuthenticator_Account vm)
		{
			// Rebuilds the configuration from the secret posted back by the setup page rather than
			// from anything stored.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var policy = GetPolicy(activeUser);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = policyConfig.Create(vm.Secret);
						// The configuration is attached before verifying because Verify receives
						// the user and policy, not the secret.
						activeUser.SetTwoFactorConfiguration(acctConfig);
						if (!Provider.Verify(activeUser, policy, vm.Token))
						{
							AlertMessenger.Error(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.ConfigurationFailed, Provider.Name), BeltaTor_TwoFactor_Google_Mvc_Resources.PleaseTryAgain);
							// Goes back to the GET action, which reads the stored configuration
							// again and so shows a fresh secret only if none was stored.
							return RedirectToAction("AccountConfigure", "GoogleAuthenticator", new { area = "Users" });
						}
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Configured, Provider.Name));
						return RedirectToAction("Detail", "Account", new { area = "" });
					}
				},
				() => RedirectToAction("Detail", "Account", new { area = "" }));
		}

		[HttpGet]
		[PermitPartiallyVerified("EnrollTwoFactor")]
		[OverrideableRoute("~/Enroll/google-authenticator", Name = "TwoFactor/Enroll/google-authenticator")]
		public ActionResult AccountEnroll(string returnUrl, bool rememberMe, bool retry = false)
		{
			// Runs for a partially verified user in the middle of signing in, so every exit goes
			// back to sign-in or to completing sign-in rather than to the account page.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var policy = activeUser.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = activeUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier);
						// Example: an enabled stored configuration with retry false leads to the
						// error and sign-in; with retry true the check is skipped.
						if (acctConfig != null && !acctConfig.Disabled && !retry)
						{
							AlertMessenger.Error(BeltaTor_TwoFactor_Google_Mvc_Resources.AlreadyEnrolled);
							return RedirectToSignIn(returnUrl);
						}
						// Only a first visit, or a retry with nothing stored, gets a new secret. On
						// retry acctConfig is otherwise whatever is stored, possibly a disabled configuration.
						if (!retry || acctConfig == null)
							acctConfig = policyConfig.Create();
						// ReturnUrl and RememberMe go through ViewBag to the form so the POST
						// overload receives them again.
						ViewBag.ReturnUrl = returnUrl;
						ViewBag.RememberMe = rememberMe;
						ViewBag.Enrolling = true;
						return View("AccountInitialize", VMGoogleAuthenticator_Account.FromConfigurations(Provider, policyConfig, acctConfig));
					}
				},
				() => RedirectToSignIn(returnUrl));
		}

		[HttpPost]
		[ValidateAntiForgeryToken(Order = 2)]
		[PermitPartiallyVerified("EnrollTwoFactor", Order = 1)]
		[OverrideableRoute("~/Enroll/google-authenticator")]
		public ActionResult AccountEnroll(VMGoogleAuthenticator_Account vm, string returnUrl, bool rememberMe)
		{
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var policy = GetPolicy(activeUser);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = policyConfig.Create(vm.Secret);
						activeUser.SetTwoFactorConfiguration(acctConfig);
						if (!Provider.Verify(activeUser, policy, vm.Token))
						{
							AlertMessenger.Error(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.ConfigurationFailed, Provider.Name), BeltaTor_TwoFactor_Google_Mvc_Resources.PleaseTryAgain);
							// Passing retry=true makes the GET skip the already-enrolled check and
							// keeps returnUrl and rememberMe for the next attempt.
							return RedirectToAction("AccountEnroll", "GoogleAuthenticator", new { area = "Users", returnUrl = returnUrl, rememberMe = rememberMe, retry = true });
						}
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Configured, Provider.Name));
						// Once enrollment is flushed, sign-in is finished with the original
						// rememberMe and returnUrl values.
						return RedirectToAction("CompleteSignIn", "Account", new { area = "", rememberMe = rememberMe, returnUrl = returnUrl });
					}
				},
				() => RedirectToSignIn(returnUrl));
		}

		[PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
		[HttpPost]
		[ValidateAntiForgeryToken]
		[OverrideableRoute("~/Account/google-authenticator/Reset")]
		public ActionResult AccountReset()
		{
			// Although this is a POST, it only opens a read scope and renders the setup page with
			// a new configuration; the stored one stays in place until AccountConfigure's POST
			// verifies a token for the new secret.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var policy = activeUser.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = policyConfig.Create();
						return View("AccountInitialize", VMGoogleAuthenticator_Account.FromConfigurations(Provider, policyConfig, acctConfig));
					}
				},
				() => RedirectToAction("Detail", "Account", new { area = "" }));
		}

		[OverrideableRoute("~/Account/google-authenticator/Disable")]
		[ValidateAntiForgeryToken]
		[PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
		[HttpPost]
		public ActionResult AccountDisable()
		{
			// Marks the stored configuration disabled; no token is asked for.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var acctConfig = activeUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier);
						var policy = GetPolicy(activeUser);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						// Update's second argument is the disabled flag: true here, false in
						// AccountEnable.
						activeUser.SetTwoFactorConfiguration(policyConfig.Update(acctConfig, true));
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Disabled, Provider.Name));
						return RedirectToAction("Detail", "Account", new { area = "" });
					}
				},
				() => RedirectToAction("Detail", "Account", new { area = "" }));
		}

		[OverrideableRoute("~/Account/google-authenticator/Enable")]
		[HttpPost]
		[ValidateAntiForgeryToken]
		[PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
		public ActionResult AccountEnable()
		{
			// Reuses the stored configuration through Update rather than Create, so no new secret
			// is issued and no token is checked.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var activeUser = GetActiveUser<IUser>(dataScope.Repository);
						var acctConfig = activeUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier);
						var policy = GetPolicy(activeUser);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						activeUser.SetTwoFactorConfiguration(policyConfig.Update(acctConfig, false));
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Enabled, Provider.Name));
						return RedirectToAction("Detail", "Account", new { area = "" });
					}
				},
				() => RedirectToAction("Detail", "Account", new { area = "" }));
		}

		#endregion

		#region Policy management

		/// <summary>
		/// Unlike the other actions, this GET is not wrapped in HandleIdentityAction.
		/// </summary>
		[HttpGet]
		[OverrideableRoute("Policies/{id:guid}/google-authenticator", Name = "TwoFactor/Policy/google-authenticator")]
		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		public ActionResult PolicyConfigure(Guid id)
		{
			using (var dataScope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
			{
				return View(VMGoogleAuthenticator_Policy.FromDatabaseById(dataScope.Repository, id));
			}
		}

		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		[ValidateAntiForgeryToken]
		[HttpPost]
		[OverrideableRoute("Policies/{id:guid}/google-authenticator")]
		public ActionResult PolicyConfigure(Guid id, VMGoogleAuthenticator_Policy vm)
		{
			// On failure the fallback redisplays the submitted model instead of redirecting, so
			// the user's entered values stay on the form.
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
					{
						vm.SaveToDatabase(dataScope.Repository);
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Configured, Provider.Name));
						return RedirectToAction("Detail", "Policies", new { area = "Users", id = id });
					}
				},
				() =>
				{
					// A plain DataScope is enough here because RefreshDisplayFields only reloads
					// what the view needs to display.
					using (var dataScope = new DataScope(RepoSource.Inherit<IUserPolicy>()))
					{
						vm.RefreshDisplayFields(dataScope.Repository);
						return View(vm);
					}
				});
		}

		#endregion

		#region User management

		[HttpGet]
		[OverrideableRoute("Manage/{id:guid}/google-authenticator", Name = "TwoFactor/User/google-authenticator")]
		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		public ActionResult UserConfigure(Guid id)
		{
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						// Single throws when no user, or more than one, has this id;
						// HandleIdentityAction's fallback then leads to the user detail page.
						var user = dataScope.Repository.Linq<IUser>().Single(u => u.Id == id);
						var policy = user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						var acctConfig = user.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier);
						// The user is handed to the view model along with both configurations, and
						// acctConfig may be null when the user has never set this provider up.
						return View(VMGoogleAuthenticator_User.FromConfigurations(Provider, policyConfig, acctConfig, user));
					}
				},
				() => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
		}

		[OverrideableRoute("Manage/{id:guid}/google-authenticator/Reset")]
		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		[ValidateAntiForgeryToken]
		[HttpPost]
		public ActionResult UserReset(Guid id)
		{
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var user = dataScope.Repository.Linq<IUser>().Single(u => u.Id == id);
						var policy = user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						// Replaces any stored configuration with a newly created one and flushes
						// it at once, without the token check that self-service setup requires.
						user.SetTwoFactorConfiguration(policyConfig.Create());
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Updated, Provider.Name));
						return RedirectToAction("Detail", "Users", new { area = "Users", id = id });
					}
				},
				() => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
		}

		[OverrideableRoute("Manage/{id:guid}/google-authenticator/Disable")]
		[ValidateAntiForgeryToken]
		[HttpPost]
		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		public ActionResult UserDisable(Guid id)
		{
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var user = dataScope.Repository.Linq<IUser>().Single(u => u.Id == id);
						var policy = GetPolicy(user);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						// When the user has nothing stored, a configuration is created so there is
						// one to mark disabled.
						var acctConfig = user.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier) ?? policyConfig.Create();
						user.SetTwoFactorConfiguration(policyConfig.Update(acctConfig, true));
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Disabled, Provider.Name));
						return RedirectToAction("Detail", "Users", new { area = "Users", id = id });
					}
				},
				() => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
		}

		[OverrideableRoute("Manage/{id:guid}/google-authenticator/Enable")]
		[HttpPost]
		[Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
		[ValidateAntiForgeryToken]
		public ActionResult UserEnable(Guid id)
		{
			return HandleIdentityAction(
				() =>
				{
					using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
					{
						var user = dataScope.Repository.Linq<IUser>().Single(u => u.Id == id);
						var policy = GetPolicy(user);
						var policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(Provider.Identifier);
						// Same fallback as UserDisable: a user with nothing stored gets a newly
						// created configuration, here with the disabled flag false.
						var acctConfig = user.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(Provider.Identifier) ?? policyConfig.Create();
						user.SetTwoFactorConfiguration(policyConfig.Update(acctConfig, false));
						dataScope.FlushAndComplete();
						AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Enabled, Provider.Name));
						return RedirectToAction("Detail", "Users", new { area = "Users", id = id });
					}
				},
				() => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
		}

		#endregion
	}
}
