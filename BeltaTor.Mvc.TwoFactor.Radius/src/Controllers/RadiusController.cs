/*
 * Adds RADIUS two-factor pages for a user's own account, for administrators editing policies and
 * for administrators editing individual users. Enrollment has two steps. The GET action refuses
 * users who already have an enabled RADIUS setup and otherwise sends them on to the shared
 * verify-on-enroll route. The POST action builds the user's setup from their policy and stores it
 * only after the submitted token passes the RADIUS check. The policy and user actions load or save
 * view models inside transaction scopes, and the user actions write a fresh account setup whose
 * only input is a disabled flag.
 */
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Model;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Attributes;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.SignIn;
using BeltaTor.Mvc.Models.TwoFactor.Radius;
using BeltaTor.TwoFactor.Radius;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;

namespace BeltaTor.Mvc.Controllers
{
    /// <summary>
    /// Places every action of the controller in the "Users" area, so redirects below that target
    /// another area must set Area explicitly.
    /// </summary>
    [RouteArea("Users")]
    public class RadiusController : IdentityControllerBase
    {
        private readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One authenticator is created per controller instance in the constructor and is used for
        /// its Name, its Identifier and token checks.
        /// </summary>
        protected RadiusAuthenticator Provider { get; private set; }

        public RadiusController(IIdentityConfigurationSource identityConfigurationSource,
                                IIdentityMvcConfigurationSource mvcConfigurationSource)
            : base(identityConfigurationSource, mvcConfigurationSource)
        {
            Provider = new RadiusAuthenticator();
        }

        /// <summary>
        /// NonAction keeps MVC from routing requests to this helper. Being virtual, it lets a
        /// subclass change which policy applies to a user.
        /// </summary>
        [NonAction]
        protected virtual IUserPolicy GetPolicy(IUser user)
        {
            return user.GetAppliedPolicy<IUserPolicy>(IdentityConfiguration);
        }

        #region Account Operations

        [HttpGet]
        [OverrideableRoute("~/Account/radius", Name = "TwoFactor/Account/radius")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        public ActionResult AccountConfigure()
        {
            // RADIUS needs no per-account setup, so this page only shows an informational alert
            // and returns to the account detail page in the root area.
            AlertMessenger.Info(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.NoConfigurationRequired, Provider.Name));
            return base.RedirectToAction("Detail", "Account", new { Area = "" });
        }

        #endregion

        #region Enroll

        [HttpGet]
        [OverrideableRoute("~/Enroll/radius", Name="TwoFactor/Enroll/radius")]
        [PermitPartiallyVerified("EnrollTwoFactor")]
        public ActionResult AccountEnroll(string returnUrl, bool rememberMe)
        {
            // The second delegate handed to HandleIdentityAction sends the user back to sign-in,
            // the same target as the already-enrolled case.
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = GetActiveUser<IUser>(data.Repository);

                    // The account setup is looked up under this provider's identifier. A null
                    // result, or a setup whose Disabled flag is true, counts as not enrolled and
                    // lets enrollment continue.
                    var accountConfig = user.GetTwoFactorConfiguration<RadiusAuthenticatorAccountConfiguration>(Provider.Identifier);
                    if (accountConfig != null && accountConfig.Disabled == false)
                    {
                        AlertMessenger.Error(BeltaTor_TwoFactor_Radius_Mvc_Resources.AlreadyEnrolled);
                        return RedirectToSignIn(returnUrl);
                    }

                    // The shared account route is given the provider identifier and the controller
                    // name "Radius", so the common enroll-on-verify flow can come back to this
                    // controller's POST action.
                    return RedirectToRoute("Account/TwoFactorEnrollOnVerify", new { returnUrl = returnUrl, rememberMe = rememberMe, provider = Provider.Identifier, providerControllerName = "Radius" });
                }
            },
            () => RedirectToSignIn(returnUrl));
        }

        /// <summary>
        /// The Order values make the partial-verification check come before the anti-forgery check.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken(Order = 2), OverrideableRoute("~/Enroll/radius")]
        [PermitPartiallyVerified("EnrollTwoFactor", Order = 1)]
        public ActionResult AccountEnroll(VMSignIn_TwoFactor vm, string returnUrl, bool rememberMe)
        {
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = GetActiveUser<IUser>(data.Repository);
                    var policy = GetPolicy(user);
                    // The RADIUS settings come from the user's applied policy, and Create turns
                    // them into a new account setup for this user.
                    var policyConfig = policy.GetTwoFactorConfiguration<RadiusAuthenticatorPolicyConfiguration>(Provider.Identifier);

                    var accountConfig = policyConfig.Create();
                    // The new setup is attached to the user before Verify runs. If the token
                    // fails, the scope is left without FlushAndComplete, so the attached setup is
                    // never committed.
                    user.SetTwoFactorConfiguration(accountConfig);

                    if (!Provider.Verify(user, policy, vm.Token))
                    {
                        AlertMessenger.Error(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.ConfigurationFailed, Provider.Name), BeltaTor_TwoFactor_Google_Mvc_Resources.PleaseTryAgain);
                        // On failure the user is redirected to the GET enroll action with
                        // returnUrl and rememberMe preserved, so they can retry without losing
                        // where sign-in was headed.
                        return RedirectToAction("AccountEnroll", "Radius", new { Area = "Users", ReturnUrl = returnUrl, RememberMe = rememberMe });
                    }

                    //Only commit if verify succeeds
                    data.FlushAndComplete();

                    AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.Configured, Provider.Name));
                    // A successful enrollment finishes sign-in through the account controller in
                    // the root area, passing on rememberMe and returnUrl.
                    return RedirectToAction("CompleteSignIn", "Account", new { Area = "", rememberMe = rememberMe, returnUrl = returnUrl });
                }
            },
            () => RedirectToSignIn(returnUrl));
        }

        #endregion

        #region Policy

        [HttpGet]
        [OverrideableRoute("Policies/{id:guid}/radius", Name = "TwoFactor/Policy/radius")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult PolicyConfigure(Guid id)
        {
            using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
            {
                // An id with no matching policy still renders the page, using an empty view model
                // instead of an error.
                var vm = VMRadius_Policy.FromDatabaseById(data.Repository, id) ?? new VMRadius_Policy();
                return View(vm);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Policies/{id:guid}/radius")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult PolicyConfigure(VMRadius_Policy vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    try
                    {
                        // Nothing is kept unless FlushAndComplete is reached. An exception from
                        // SaveToDatabase skips it and goes to the catch blocks below.
                        vm.SaveToDatabase(data.Repository);
                        data.FlushAndComplete();

                        AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.Configured, Provider.Name));
                        return RedirectToAction("Detail", "Policies", new { Area = "Users", Id = vm.Id });
                    }
                    catch (IdentityOperationException)
                    {
                        // Both catch blocks add an alert and then rethrow, so HandleIdentityAction
                        // still sees the failure, and the alert appears with the form that the
                        // second delegate re-renders.
                        AlertMessenger.Alert(BeltaTor_TwoFactor_Radius_Mvc_Resources.FipsError);
                        throw;
                    }
                    catch (IdentityValidationException ive)
                    {
                        // The alert names the PropertyName of the single validation error in the
                        // exception.
                        AlertMessenger.Alert(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.ArgumentNull, ive.ValidationErrors.Single().PropertyName));
                        throw;
                    }
                }
            },
            () =>
            {
                using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                {
                    // The re-render step reloads display-only fields from a read scope, because
                    // the posted model carries only the editable values.
                    vm.RefreshDisplayFields(data.Repository);
                    // The shared secret is blanked before the form is rendered again, so the
                    // submitted secret is not written back into the page.
                    vm.SharedSecret = "";
                    return View(vm);
                }
            });

        }

        #endregion

        #region User

        [HttpGet]
        [OverrideableRoute("Manage/{id:guid}/radius", Name = "TwoFactor/User/radius")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult UserConfigure(Guid id)
        {
            using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                // The view model is passed to the view as returned by FromDatabaseById, with no
                // fallback like the one in the policy page.
                var vm = VMRadius_User.FromDatabaseById(data.Repository, id);
                return View(vm);
            }

        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Manage/{id:guid}/radius")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult UserConfigure(VMRadius_User vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = data.Repository.Single<IUser>(vm.Id);
                    // The constructor argument is the Disabled flag, the inverse of the form's
                    // Enabled box. For example, Enabled true gives Disabled false.
                    var accountConfig = new RadiusAuthenticatorAccountConfiguration(vm.Enabled == false);

                    // A freshly built setup replaces whatever RADIUS setup the user had, so only
                    // the disabled state is carried over from the form.
                    user.SetTwoFactorConfiguration<RadiusAuthenticatorAccountConfiguration>(accountConfig);

                    data.FlushAndComplete();

                    // The success message is picked from the posted Enabled value.
                    AlertMessenger.Success(string.Format(vm.Enabled ? BeltaTor_TwoFactor_Radius_Mvc_Resources.Enabled : BeltaTor_TwoFactor_Radius_Mvc_Resources.Disabled));
                    return RedirectToAction("Detail", "Users", new { Area = "Users", Id = vm.Id });
                }
            },
            () =>
            {
                using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    vm.RefreshDisplayFields(data.Repository);
                    return View(vm);
                }
            });

        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Manage/{id:guid}/radius/Enable")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult UserEnable(VMRadius_User vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = data.Repository.Single<IUser>(vm.Id);
                    // Enable always stores Disabled false, whatever vm.Enabled holds. The alert
                    // text below is still chosen from vm.Enabled.
                    var accountConfig = new RadiusAuthenticatorAccountConfiguration(false);

                    user.SetTwoFactorConfiguration<RadiusAuthenticatorAccountConfiguration>(accountConfig);

                    data.FlushAndComplete();

                    AlertMessenger.Success(string.Format(vm.Enabled ? BeltaTor_TwoFactor_Radius_Mvc_Resources.Enabled : BeltaTor_TwoFactor_Radius_Mvc_Resources.Disabled));
                    return RedirectToAction("Detail", "Users", new { Area = "Users", Id = vm.Id });
                }
            },
            () =>
            {
                using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // If saving fails, the user page is re-rendered with display fields reloaded
                    // from a read-only scope.
                    vm.RefreshDisplayFields(data.Repository);
                    return View(vm);
                }
            });
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Manage/{id:guid}/radius/Disable")]
        [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
        public ActionResult UserDisable(VMRadius_User vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var data = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    var user = data.Repository.Single<IUser>(vm.Id);
                    // Disable always stores Disabled true, whatever vm.Enabled holds, and then
                    // commits through FlushAndComplete like the other user actions.
                    var accountConfig = new RadiusAuthenticatorAccountConfiguration(true);

                    user.SetTwoFactorConfiguration<RadiusAuthenticatorAccountConfiguration>(accountConfig);

                    data.FlushAndComplete();

                    AlertMessenger.Success(string.Format(vm.Enabled ? BeltaTor_TwoFactor_Radius_Mvc_Resources.Enabled : BeltaTor_TwoFactor_Radius_Mvc_Resources.Disabled));
                    return RedirectToAction("Detail", "Users", new { Area = "Users", Id = vm.Id });
                }
            },
            () =>
            {
                using (var data = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    // As in the other user actions, the failure path reloads display fields and
                    // shows the same form again.
                    vm.RefreshDisplayFields(data.Repository);
                    return View(vm);
                }
            });
        }

        #endregion
    }
}
