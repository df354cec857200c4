/*
 * Lets a signed-in user, or an administrator holding the required permission, bind a YubiKey to an
 * account, turn it on or off, and edit a policy's YubiKey settings. Each action opens a data scope
 * over a repository, loads the user or policy, and reads the per-policy and per-user
 * configurations stored under Provider.Identifier. Changes are committed only by
 * scope.FlushAndComplete, so any path that returns before that call skips the commit. Most actions
 * pass two lambdas to HandleIdentityAction: one for the main work and one for a second result,
 * either a redirect or a redisplay of the form.
 */
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Model;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.TwoFactor.YubiKey;
using BeltaTor.TwoFactor.YubiKey.Remote;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using System;
using System.Web.Mvc;
using System.Web.Mvc.Routing;

namespace BeltaTor.Mvc.Controllers
{
    [RouteArea("Users")]
    public class YubiKeyController : IdentityControllerBase
    {
        /// <summary>
        /// Shows the current user's own YubiKey page. The view model merges the provider, the
        /// policy-level settings and the user's settings, which may be null if no key has been
        /// bound yet.
        /// </summary>
        [HttpGet]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("~/Account/yubikey", Name = "TwoFactor/Account/yubikey")]
        public ActionResult AccountConfigure()
        {
            return HandleIdentityAction(() =>
            {
                // A read scope is enough because this action only builds a view model and commits
                // nothing.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = this.GetActiveUser<IUser>(scope.Repository);
                    var policyConfig = user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
                    var providerConfig = policyConfig.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);
                    var vm = VMYubiKey_Account.FromConfigurations(Provider, providerConfig, userConfig);
                    return View(vm);
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        /// <summary>
        /// Binds or rebinds a key for the signed-in user. The form field may hold either a key
        /// identity or a full one-time password; only the second triggers a live verification.
        /// </summary>
        [HttpPost]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("~/Account/yubikey")]
        [ValidateAntiForgeryToken]
        public ActionResult AccountConfigure(VMYubiKey_Account vm)
        {
            return HandleIdentityAction(() =>
            {
                // A write scope is needed here, unlike the GET action, because the new
                // configuration is saved when verification passes.
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = this.GetActiveUser<IUser>(scope.Repository);
                    // Uses the virtual GetPolicy, so a subclass override changes which policy
                    // settings apply here.
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);

                    string otp = null;
                    // If the input counts as a one-time password, it is kept so it can be verified
                    // below; otherwise otp stays null and no verification happens.
                    if (KeyIdentityHelper.IsOTP(vm.KeyIdentity))
                    {
                        otp = vm.KeyIdentity;
                    }

                    // The key identity is derived from the same input whether or not it was an
                    // OTP, so both forms bind the same key.
                    var keyId = KeyIdentityHelper.GetKeyIdentity(vm.KeyIdentity);
                    // With no earlier configuration, the policy creates a fresh one; otherwise it
                    // updates the existing one, passing null as the third argument, where Disable
                    // passes true and Enable passes false.
                    if (userConfig == null)
                    {
                        userConfig = policyConfig.Create(keyId);
                    }
                    else
                    {
                        userConfig = policyConfig.Update(userConfig, keyId, null);
                    }

                    // The new configuration is set on the user before Verify is called with that
                    // same user object.
                    user.SetTwoFactorConfiguration(userConfig);

                    // Verification runs only when an OTP was entered. On failure the action
                    // returns before FlushAndComplete, so the scope is disposed without committing
                    // the new mapping.
                    if (otp != null && !Provider.Verify(user, policy, otp))
                    {
                        // Verification failed, do nothing to keep key mapping as is
                        AlertMessenger.Error(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.FailedVerifyOneTimePasswordKeyIdentityField, BeltaTor_TwoFactor_YubiKey_Mvc_Resources.PleaseTryAgain);
                        // Read-only fields are refilled from the provider and policy because a
                        // posted form does not carry them back.
                        vm.RefreshReadOnlyFields(Provider, policyConfig);
                        return View(vm);
                    }

                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Configured, Provider.Name));
                    return RedirectToAction("Detail", "Account", new { area = "" });
                }
            }, () =>
            {
                // This second lambda opens its own read scope to reload the user and policy, then
                // redisplays the submitted form with its read-only fields restored.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = this.GetActiveUser<IUser>(scope.Repository);
                    vm.RefreshReadOnlyFields(Provider, GetPolicy(user).GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier));
                    return View(vm);
                }
            });
        }

        /// <summary>
        /// Turns off the signed-in user's YubiKey without touching the key binding: null is passed
        /// as the key and true as the third argument.
        /// </summary>
        [HttpPost]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("~/Account/yubikey/Disable")]
        [ValidateAntiForgeryToken]
        public ActionResult AccountDisable()
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = this.GetActiveUser<IUser>(scope.Repository);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    user.SetTwoFactorConfiguration(policyConfig.Update(userConfig, null, true));
                    scope.FlushAndComplete();
                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Disabled, Provider.Name));
                    return RedirectToAction("Detail", "Account", new { area = "" });
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        /// <summary>
        /// Mirrors AccountDisable but passes false as the third argument, which turns the bound key
        /// back on.
        /// </summary>
        [HttpPost]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("~/Account/yubikey/Enable")]
        [ValidateAntiForgeryToken]
        public ActionResult AccountEnable()
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = this.GetActiveUser<IUser>(scope.Repository);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    user.SetTwoFactorConfiguration(policyConfig.Update(userConfig, null, false));
                    scope.FlushAndComplete();
                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Enabled, Provider.Name));
                    return RedirectToAction("Detail", "Account", new { area = "" });
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        /// <summary>
        /// Created once in the constructor and only set there, so every action on one controller
        /// instance uses the same provider object for its identifier, name and verification.
        /// </summary>
        protected YubiKey Provider
        {
            get;
            private set;
        }

        public YubiKeyController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource)
            : base(identityConfigSource, mvcConfigSource)
        {
            Provider = new YubiKey();
        }

        /// <summary>
        /// NonAction keeps MVC from exposing this helper as a routable action. By default it
        /// returns the policy applied to the user under the identity configuration.
        /// </summary>
        [NonAction]
        protected virtual IUserPolicy GetPolicy(IUser user)
        {
            return user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
        }

        #region Policy
        /// <summary>
        /// Administrator view of one policy's YubiKey settings, loaded by policy id. No
        /// HandleIdentityAction wrapper is used here.
        /// </summary>
        [HttpGet]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Policies/{id:guid}/yubikey", Name = "TwoFactor/Policy/yubikey")]
        public ActionResult PolicyConfigure(Guid id)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
            {
                return View(VMYubiKey_Policy.FromDatabaseById(scope.Repository, id));
            }
        }

        /// <summary>
        /// Saves the posted policy settings, then redirects to that policy's detail page in the
        /// Users area.
        /// </summary>
        [HttpPost]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Policies/{id:guid}/yubikey")]
        [ValidateAntiForgeryToken]
        public ActionResult PolicyConfigure(VMYubiKey_Policy vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    vm.SaveToDatabase(scope.Repository);
                    scope.FlushAndComplete();
                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Configured, Provider.Name));
                    return RedirectToAction("Detail", "Policies", new { area = "Users", id = vm.Id });
                }
            }, () =>
            {
                // The second lambda reloads display-only fields from a read scope so the form can
                // be shown again with the values the user submitted.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    vm.RefreshDisplayFields(scope.Repository);
                    return View(vm);
                }
            });
        }
        #endregion
        #region User
        /// <summary>
        /// Administrator view of a given user's YubiKey binding, looked up by user id rather than
        /// by the signed-in account.
        /// </summary>
        [HttpGet]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Manage/{id:guid}/yubikey", Name = "TwoFactor/User/yubikey")]
        public ActionResult UserConfigure(Guid id)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                return View(VMYubiKey_User.FromDatabaseById(scope.Repository, id));
            }
        }

        /// <summary>
        /// Same bind-and-verify flow as the POST AccountConfigure action, but the target user comes
        /// from vm.Id and the result redirects to that user's detail page.
        /// </summary>
        [HttpPost]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Manage/{id:guid}/yubikey")]
        [ValidateAntiForgeryToken]
        public ActionResult UserConfigure(VMYubiKey_User vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // Loads the user being managed, not the administrator making the request.
                    var user = scope.Repository.Single<IUser>(vm.Id);
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);

                    string otp = null;
                    if (KeyIdentityHelper.IsOTP(vm.KeyIdentity))
                    {
                        otp = vm.KeyIdentity;
                    }

                    var keyId = KeyIdentityHelper.GetKeyIdentity(vm.KeyIdentity);
                    if (userConfig == null)
                    {
                        userConfig = policyConfig.Create(keyId);
                    }
                    else
                    {
                        userConfig = policyConfig.Update(userConfig, keyId, null);
                    }

                    user.SetTwoFactorConfiguration(userConfig);


                    // A failed check returns before FlushAndComplete, so the new binding is not
                    // committed.
                    if (otp != null && !Provider.Verify(user, policy, otp))
                    {
                        // Verification failed, do nothing to keep key mapping as is
                        AlertMessenger.Error(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.FailedVerifyOneTimePasswordKeyIdentityField, BeltaTor_TwoFactor_YubiKey_Mvc_Resources.PleaseTryAgain);
                        // The form is refilled from the user object, which at this point already
                        // holds the uncommitted configuration set above.
                        vm.LoadFromModel(user, true);
                        return View(vm);
                    }

                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Configured, Provider.Name));
                    return RedirectToAction("Detail", "Users", new { area = "Users", id = vm.Id });
                }
            }, () =>
            {
                // The second lambda refreshes display fields in a fresh read scope and redisplays
                // the submitted form.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    vm.RefreshDisplayFields(scope.Repository);
                    return View(vm);
                }
            });
        }

        /// <summary>
        /// Administrator counterpart of AccountDisable for the user given by id. Both the success
        /// path and the second lambda return to that user's detail page.
        /// </summary>
        [HttpPost]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Manage/{id:guid}/yubikey/Disable")]
        [ValidateAntiForgeryToken]
        public ActionResult UserDisable(Guid id)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = scope.Repository.Single<IUser>(id);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    user.SetTwoFactorConfiguration(policyConfig.Update(userConfig, null, true));
                    scope.FlushAndComplete();
                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Disabled, Provider.Name));
                    return RedirectToAction("Detail", "Users", new { area = "Users", id = id });
                }
            }, () => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
        }

        /// <summary>
        /// Administrator counterpart of AccountEnable. It passes false as the third argument to
        /// turn the user's bound key back on without changing the key.
        /// </summary>
        [HttpPost]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [OverrideableRoute("Manage/{id:guid}/yubikey/Enable")]
        [ValidateAntiForgeryToken]
        public ActionResult UserEnable(Guid id)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = scope.Repository.Single<IUser>(id);
                    var userConfig = user.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyConfig = policy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Provider.Identifier);
                    user.SetTwoFactorConfiguration(policyConfig.Update(userConfig, null, false));
                    scope.FlushAndComplete();
                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Enabled, Provider.Name));
                    return RedirectToAction("Detail", "Users", new { area = "Users", id = id });
                }
            }, () => RedirectToAction("Detail", "Users", new { area = "Users", id = id }));
        }
        #endregion
    }
}
