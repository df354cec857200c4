/*
 * Serves the embedded YubiKey second-factor settings at three levels: the signed-in user's own
 * account, a user policy, and a user managed by an administrator. Each write action opens a
 * TransactionDataScope, reads the user's account configuration and the applied policy's
 * configuration by Provider.Identifier, and lets the policy configuration create or update the
 * account configuration. It then stores that configuration on the user and calls FlushAndComplete
 * before posting a success alert and redirecting. Pages that only display data use
 * ReadTransactionDataScope. Provider is created once per controller instance and supplies the
 * identifier, display name and OTP verification.
 */
using System;
using System.Web.Mvc;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.TwoFactor.YubiKey;
using BeltaTor.Model;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using Pleasant.Web.Mvc.ViewModel;
using BeltaTor;
using Pleasant.Web.Mvc.Attributes;
using Routing = System.Web.Mvc.Routing;

namespace BeltaTor.Mvc.Controllers
{
    [RouteArea("Users")]
    public class YubiKeyEmbeddedController : IdentityControllerBase
    {
        public YubiKeyEmbeddedController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource) : base(identityConfigSource, mvcConfigSource)
        {
            // Every action reads Identifier or Name from this instance, so it must exist before
            // any action runs.
            Provider = new YubiKeyEmbedded();
        }

        protected YubiKeyEmbedded Provider { get; private set; }

        /// <summary>
        /// NonAction keeps MVC from exposing this helper as a routable action. It is virtual so
        /// subclasses can change which policy applies, but AccountConfigure calls GetAppliedPolicy
        /// directly, so an override does not affect that page.
        /// </summary>
        [NonAction]
        protected virtual IUserPolicy GetPolicy(IUser user)
        {
            return user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
        }

        [Routing.OverrideableRoute("~/Account/yubikey-embedded", Name = "TwoFactor/Account/yubikey-embedded")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [HttpGet]
        public ActionResult AccountConfigure()
        {
            return HandleIdentityAction(() =>
            {
                // A read scope is enough here because nothing is written.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    var policy = user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);

                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);

                    var vm = VMYubiKeyEmbedded_Account.FromConfigurations(Provider, policyCfg, userCfg);

                    return View(vm);
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        [Routing.OverrideableRoute("~/Account/yubikey-embedded/Disable")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult AccountDisable()
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);

                    // When the policy forbids self-disabling, the action redirects without
                    // changing anything and without an alert.
                    if (!policyCfg.AllowAccountDisable)
                        return RedirectToAction("Detail", "Account", new { area = "" });

                    // The policy configuration builds the new account configuration from the
                    // existing one with the disabled flag set.
                    user.SetTwoFactorConfiguration(policyCfg.Update(userCfg, disabled: true));
                    // The success alert comes after FlushAndComplete, so if the flush throws, no
                    // success message is queued.
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Disabled, Provider.Name));

                    return RedirectToAction("Detail", "Account", new { area = "" });
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        [Routing.OverrideableRoute("~/Account/yubikey-embedded/Enable")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult AccountEnable()
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);

                    // Unlike AccountDisable, this action checks no policy flag before re-enabling.
                    user.SetTwoFactorConfiguration(policyCfg.Update(userCfg, disabled: false));
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Enabled, Provider.Name));

                    return RedirectToAction("Detail", "Account", new { area = "" });
                }
            }, () => RedirectToAction("Detail", "Account", new { area = "" }));
        }

        [Routing.OverrideableRoute("Policies/{id:guid}/yubikey-embedded", Name = "TwoFactor/Policy/yubikey-embedded")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [HttpGet]
        public ActionResult PolicyConfigure(Guid id)
        {
            // This GET is not wrapped in HandleIdentityAction, so anything FromDatabaseById throws
            // for an unknown id is not routed through that handler.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
            {
                var vm = VMYubiKeyEmbedded_Policy.FromDatabaseById(scope.Repository, id);

                return View(vm);
            }
        }

        [Routing.OverrideableRoute("Policies/{id:guid}/yubikey-embedded")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult PolicyConfigure(VMYubiKeyEmbedded_Policy vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    // The posted view model writes itself to the policy repository, and
                    // FlushAndComplete commits the write.
                    vm.SaveToDatabase(scope.Repository);
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Configured, Provider.Name));

                    return RedirectToAction("Detail", "Policies", new { area = "Users", id = vm.Id });
                }
            }, () =>
            {
                // Alternative result: refreshes the display fields in a read-only scope and shows
                // the form again with the posted values.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    vm.RefreshDisplayFields(scope.Repository);

                    return View(vm);
                }
            });
        }

        [Routing.OverrideableRoute("Manage/{id:guid}/yubikey-embedded", Name = "TwoFactor/User/yubikey-embedded")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [HttpGet]
        public ActionResult UserConfigure(Guid id)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                var vm = VMYubiKeyEmbedded_User.FromDatabaseById(scope.Repository, id);

                return View(vm);
            }
        }

        [Routing.OverrideableRoute("Manage/{id:guid}/yubikey-embedded")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult UserConfigure(VMYubiKeyEmbedded_User vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // The target is the user named by vm.Id, not the signed-in user.
                    var user = scope.Repository.Single<IUser>(vm.Id);
                    var policy = GetPolicy(user);

                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);

                    // The KeyIdentity field can hold either a bare key identity or a full OTP
                    // typed in by touching the key. For a 44-character OTP, the first 12
                    // characters are stored as the identity and all 44 are verified below.
                    string keyIdentityOTP = null;
                    if (KeyIdentityHelper.IsOTP(vm.KeyIdentity))
                        keyIdentityOTP = vm.KeyIdentity;

                    var keyIdentity = KeyIdentityHelper.GetKeyIdentity(vm.KeyIdentity);

                    // A user with no configuration gets one created from the policy; otherwise the
                    // existing one is updated with the new key identity, encryption key and
                    // internal id.
                    if (userCfg == null)
                    {
                        userCfg = policyCfg.Create(keyIdentity, vm.EncryptionKey, vm.InternalId);
                    }
                    else
                    {
                        userCfg = policyCfg.Update(userCfg, keyIdentity, vm.EncryptionKey, vm.InternalId);
                    }

                    // The configuration is set before verification, so the user passed to Verify
                    // already carries the new key settings.
                    user.SetTwoFactorConfiguration(userCfg);

                    if (keyIdentityOTP != null)
                    {
                        //verify the YubiKey OTP, avoids requiring user to tab to submit field on client and try again
                        if (!Provider.Verify(user, policy, keyIdentityOTP))
                        {
                            AlertMessenger.Error(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.FailedVerifyOneTimePasswordKeyIdentityField, BeltaTor_TwoFactor_YubiKey_Mvc_Resources.PleaseTryAgain);
                            // On failure FlushAndComplete is skipped and the form is refilled from
                            // the user object, so the admin sees the error on the same page and
                            // does not save a key that failed the check.
                            vm.LoadFromModel(user, true);
                            return View(vm);
                        }
                    }

                    // This is reached only when no OTP was given or the OTP verified.
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Configured, Provider.Name));

                    return RedirectToAction("Detail", "Users", new { area = "Users", id = vm.Id });
                }
            }, () =>
            {
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    vm.RefreshDisplayFields(scope.Repository);

                    return View(vm);
                }
            });
        }

        [ValidateAntiForgeryToken]
        [Routing.OverrideableRoute("Manage/{id:guid}/yubikey-embedded/Disable")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [HttpPost]
        public ActionResult UserDisable(Guid id)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // This is the administrator path: it disables by id with no
                    // AllowAccountDisable check, unlike AccountDisable.
                    var user = scope.Repository.Single<IUser>(id);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);

                    user.SetTwoFactorConfiguration(policyCfg.Update(userCfg, disabled: true));
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Disabled, Provider.Name));

                    return RedirectToAction("Detail", "Users", new { area = "Users", id });
                }
            }, () => RedirectToAction("Detail", "Users", new { area = "Users", id }));
        }

        [ValidateAntiForgeryToken]
        [Routing.OverrideableRoute("Manage/{id:guid}/yubikey-embedded/Enable")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        [HttpPost]
        public ActionResult UserEnable(Guid id)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // This mirrors UserDisable, with disabled set to false in the update.
                    var user = scope.Repository.Single<IUser>(id);
                    var userCfg = user.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>(Provider.Identifier);
                    var policy = GetPolicy(user);
                    var policyCfg = policy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(Provider.Identifier);

                    user.SetTwoFactorConfiguration(policyCfg.Update(userCfg, disabled: false));
                    scope.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.Enabled, Provider.Name));

                    return RedirectToAction("Detail", "Users", new { area = "Users", id });
                }
            }, () => RedirectToAction("Detail", "Users", new { area = "Users", id }));
        }
    }
}
