/*
 * Serves the registration pages of an MVC area: a landing page, a key-entry form, a license
 * summary and a redirect to the purchase site. Every action reads program state through the static
 * PleasantRegistrationMvc class, so that class must be initialized before any request arrives.
 * Index and License redirect to each other based on IsRegistered, so a visitor always ends up on
 * the page that matches the current registration state. The POST Register action turns each
 * RegistrationResult into an alert. On success it redirects to License; otherwise it shows the
 * form again with the submitted model.
 */
using System;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Pleasant.EnvironmentInfo;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Registration.Mvc.Models;
using Pleasant.Web.Mvc.AlertMessenger;

namespace Pleasant.Registration.Mvc.Controllers
{
    [RoutePrefix("")]
    [RouteArea("Registration")]
    public class RegistrationController : Controller
    {
        /// <summary>
        /// Identifier passed to the Permission attribute on every action in this controller.
        /// </summary>
        private const string ViewPermission = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";

        /// <summary>
        /// Supplies the version number shown on the Index and License pages.
        /// </summary>
        private readonly IVersionInfoProvider _versionInfoProvider;

        public RegistrationController(IVersionInfoProvider versionInfoProvider)
        {
            _versionInfoProvider = versionInfoProvider;
        }

        [Permission(ViewPermission)]
        [OverrideableRoute("")]
        public ActionResult Index()
        {
            // Registered users skip the landing page, and License sends unregistered users back
            // here, so at most one redirect happens for any state.
            if (PleasantRegistrationMvc.IsRegistered)
            {
                return RedirectToAction("License");
            }
            ViewBag.ProgramName = PleasantRegistrationMvc.ProgramName;
            ViewBag.ProgramVersion = _versionInfoProvider.Version;
            return View();
        }

        [OverrideableRoute("Register")]
        [Permission(ViewPermission)]
        public ActionResult Register()
        {
            ViewBag.ProgramName = PleasantRegistrationMvc.ProgramName;
            return View(new VMRegistration());
        }

        [OverrideableRoute("Register")]
        [HttpPost]
        [Permission(ViewPermission)]
        public ActionResult Register(VMRegistration registration)
        {
            ViewBag.ProgramName = PleasantRegistrationMvc.ProgramName;
            // Uses the short overload, which discards the user info, expiry and features; License
            // reads them again after the redirect.
            var result = PleasantRegistrationMvc.Register(registration.Key);
            switch (result)
            {
                case RegistrationResult.Registered:
                    AlertMessenger.Success("Registration Successful!",
                        "Thank you for registering " + PleasantRegistrationMvc.ProgramName);
                    // Redirecting instead of rendering means a browser refresh on License does not
                    // post the key a second time.
                    return RedirectToAction("License");
                case RegistrationResult.InvalidKey:
                    AlertMessenger.Error("Invalid Key.",
                        "The key you entered is not valid. Please ensure that the entire key was entered correctly.");
                    break;
                case RegistrationResult.RegistrationExpired:
                    AlertMessenger.Alert("Registration Expired.", "");
                    break;
                case RegistrationResult.RegistrationKeyExpired:
                    AlertMessenger.Alert("Registration Key Expired.",
                        "Please follow the link below to purchase a new key.");
                    break;
                case RegistrationResult.UnableToSaveKey:
                    AlertMessenger.Error("Unable to Save Key.",
                        "An error occurred while trying to save the registration information.");
                    break;
                default:
                    AlertMessenger.Error("Unknown Error.",
                        "Something unexpected happened while trying to update the registration information.");
                    break;
            }
            // Every result other than Registered ends here, so the form reappears with the entered
            // key for the user to correct.
            return View(registration);
        }

        [OverrideableRoute("License")]
        [Permission(ViewPermission)]
        public ActionResult License()
        {
            if (!PleasantRegistrationMvc.IsRegistered)
            {
                return RedirectToAction("Index");
            }

            ViewBag.ProgramVersion = _versionInfoProvider.Version;
            ViewBag.ProgramName = PleasantRegistrationMvc.ProgramName;
            // Each of these properties queries the stored registration again, so the page shows
            // the state at render time.
            var model = new VMRegistration
            {
                UserInfo = PleasantRegistrationMvc.UserInfo,
                RegistrationExpiry = PleasantRegistrationMvc.RegistrationExpiry,
                RegisteredFeatures = PleasantRegistrationMvc.RegisteredFeatures,
            };
            return View(model);
        }

        [OverrideableRoute("Purchase")]
        [Permission(ViewPermission)]
        public ActionResult Purchase()
        {
            return Redirect(PleasantRegistrationMvc.PurchaseUrl);
        }
    }
}
