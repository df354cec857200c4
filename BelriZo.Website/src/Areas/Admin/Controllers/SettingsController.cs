using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Proxy;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using SmtpConfig = BelriZo.Business.SmtpConfig;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The global settings pages: general, e-mail (the server's SMTP account and a test mail), appearance and
    /// single sign-on. Each page reads the settings, and its post writes them back through the business layer. The
    /// general page's view is "General" (a view named Index would end as EmailSettings' does).
    /// </summary>
    [Permission(GlobalSettingsPermission.Id)]
    public class SettingsController : BelriZoControllerBase
    {
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IBelriZoSmtpTestService _smtpTestService;
        private readonly IProxyMessagingService _proxyMessagingService;

        public SettingsController(ISettingsBusinessLayer settingsBusinessLayer, IBelriZoBusinessLayer bl, IBelriZoSmtpTestService smtpTestService,
            IProxyMessagingService proxyMessagingService)
        {
            _settingsBusinessLayer = settingsBusinessLayer;
            _bl = bl;
            _smtpTestService = smtpTestService;
            _proxyMessagingService = proxyMessagingService;
        }

        public ActionResult Index()
        {
            return View("General", new VMSettings(_settingsBusinessLayer.ReadUserSettings(CurrentDataContext)));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(VMSettings vm)
        {
            return Save(vm, vm.UpdateSettings, "General", "Index");
        }

        public ActionResult Email()
        {
            return View(_bl.ReadSmtpConfig(CurrentDataContext));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Email(SmtpConfig smtpConfig)
        {
            if (!ModelState.IsValid)
            {
                return View(smtpConfig);
            }

            try
            {
                _bl.UpdateSmtpConfig(CurrentDataContext, smtpConfig);
            }
            catch (BLFaultException e)
            {
                AlertMessenger.Error(e.Message);
                return View(smtpConfig);
            }

            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            return RedirectToAction("Email");
        }

        /// <summary>
        /// Sends the test message to the address given through the saved account; a failure is shown with its cause.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SendTestEmail(string address)
        {
            try
            {
                _smtpTestService.SendTestEmail(address);
                AlertMessenger.Success("A test e-mail was sent to " + address + ".");
            }
            catch (Exception e)
            {
                // An account the sender refuses carries the reasons in its data.
                var reasons = e.Data["ValidationResults"] as IEnumerable<ValidationResult>;
                AlertMessenger.Error("The test e-mail was not sent: " + (reasons != null ? string.Join(" ", reasons.Select(r => r.ErrorMessage)) : (e.InnerException ?? e).Message));
            }

            return RedirectToAction("Email");
        }

        public ActionResult Appearance()
        {
            return View(new VMAppearanceSettings(_settingsBusinessLayer.ReadUserSettings(CurrentDataContext)));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Appearance(VMAppearanceSettings vm)
        {
            return Save(vm, vm.UpdateSettings, "Appearance", "Appearance");
        }

        public ActionResult SSO()
        {
            return View(SsoModel(new VMSsoSettings(_settingsBusinessLayer.ReadUserSettings(CurrentDataContext))));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SSO(VMSsoSettings vm)
        {
            var result = Save(SsoModel(vm), vm.UpdateSettings, "SSO", "SSO");
            if (ModelState.IsValid)
            {
                // The running proxies take the saved proxy domain (and the SSH proxy its port and key) at once.
                _proxyMessagingService.OnSettingsChanged();
            }
            return result;
        }

        /// <summary>
        /// The server keys and certificate thumbprints the proxies have saved, listed beside the settings.
        /// </summary>
        private static VMSsoSettings SsoModel(VMSsoSettings vm)
        {
            using (var scope = new DataScope())
            {
                vm.SshServerHashes = scope.Repository.List<ISshServerKeyHash>().Select(h => new VMSavedSshServerHash(h)).ToList();
                vm.RdpServerThumbprints = scope.Repository.List<IRdpTargetThumbprint>().Select(t => new VMSavedRdpServerThumbprint(t)).ToList();
            }
            return vm;
        }

        /// <summary>
        /// Writes the page's fields onto the stored settings; an invalid form is shown again with its errors.
        /// </summary>
        private ActionResult Save(object vm, Action<UserSettings> updateSettings, string view, string action)
        {
            if (!ModelState.IsValid)
            {
                return View(view, vm);
            }

            var dataContext = CurrentDataContext;
            var settings = _settingsBusinessLayer.ReadUserSettings(dataContext);
            updateSettings(settings);
            _settingsBusinessLayer.UpdateUserSettings(dataContext, settings);
            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            return RedirectToAction(action);
        }
    }
}
