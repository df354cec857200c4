/*
 * Shows and saves the single stored email settings record of the admin area. The GET action loads
 * that record, or a new default one, and adds the activation client's base URL for the view. The
 * POST action replaces all email details with the submitted ones that have an address, saves,
 * calls CheckEmailSettings.Update, and shows an alert built from the license-server outcome that
 * the form itself posts. A separate JSON action clears the UpgradedRecently flag.
 */
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    using System;
    using System.Linq;
    using Business.Data;
    using Models;
    using Pleasant.Activation.WebClient;
    using MelveTec;
    using System.Net.Http;
    using System.Web.Mvc;
    using Business;
    using Website.Controllers;
    using Localization;
    using Pleasant.Web.Mvc.Attributes;

    [Permission("42B47F47-02D3-47B5-B833-DF4CE1F87461")]
    public partial class EmailSettingsController : BelriZoControllerBase
    {
        /// <summary>
        /// This is built once in the constructor, and only its BaseUrl is read here.
        /// </summary>
        private readonly IWebActivationClientConfig _config;

        public EmailSettingsController(IWebActivationClientConfigFactory configFactory)
        {
            if (configFactory == null)
            {
                throw new ArgumentNullException(nameof(configFactory));
            }

            _config = configFactory.Build();
        }

        public ActionResult Index()
        {
            using (var dataScope = new DataScope())
            {
                var entity = dataScope.Repository.SingleOrDefault<IEmailSettings>();
                var baseUri = new Uri(_config.BaseUrl);
                // When no record is stored, a new default EmailSettings fills the form; nothing is
                // saved on GET.
                var model = VMEmailSettingsV2.FromModel(entity ?? new EmailSettings());
                model.BaseUrl = baseUri.AbsoluteUri;
                return View(model);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(VMEmailSettingsV2 vm)
        {
            if (!ModelState.IsValid)
            {
                return View(vm);
            }

            using (var dataScope = new DataScope())
            {
                // With no stored record, a new entity is created here and saved below, so the
                // first save creates the single record.
                var entity = dataScope.Repository.SingleOrDefault<IEmailSettings>() ?? new EmailSettings();
                entity.SavedToServer = vm.SavedToLicenseServer;
                // Any save through this form clears UpgradedRecently.
                entity.UpgradedRecently = false;
                // The details are rebuilt from scratch, so rows removed in the form are dropped;
                // rows with an empty address are skipped rather than saved.
                entity.EmailDetails.Clear();
                foreach (var email in vm.EmailDetailsList)
                {
                    if (string.IsNullOrEmpty(email.EmailAddress))
                    {
                        continue;
                    }

                    var detailsEntity = new EmailDetails();
                    email.SaveToModel(detailsEntity);
                    entity.EmailDetails.Add(detailsEntity);
                }

                dataScope.Repository.SaveAndFlush(entity);
                // CheckEmailSettings.Update is called only after SaveAndFlush has written the
                // entity.
                CheckEmailSettings.Update();

                // The alert reports what the browser posted about the license server, not a call
                // made here. Success shows the response text. A failure with a message gets the
                // resource prefix. A failure with no message is reported as the server being
                // unreachable.
                if (vm.SavedToLicenseServer)
                {
                    AlertMessenger.Success(vm.ResponseMessage);
                }
                else if (!string.IsNullOrEmpty(vm.ResponseMessage))
                {
                    AlertMessenger.Error($"{BelriZo_Website_Resources.EmailSubscriptionSaveToSeverFailed}: {vm.ResponseMessage}");
                }
                else
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.EmailSubscriptionCouldNotReachServer);
                }

                // The record is saved whichever alert is shown, and the redirect keeps a browser
                // refresh from posting the form again.
                return RedirectToAction("Index");
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult UpdateUpgradedRecently()
        {
            using (var dataScope = new DataScope())
            {
                var settings = dataScope.Repository.SingleOrDefault<IEmailSettings>();
                // A write happens only when the flag is set, so later calls change nothing. The
                // empty JSON object is returned in every case, including when no record exists.
                if (settings != null && settings.UpgradedRecently)
                {
                    settings.UpgradedRecently = false;
                    dataScope.Repository.SaveAndFlush(settings);
                    CheckEmailSettings.Update();
                }
            }

            return Json(new { });
        }
    }
}
