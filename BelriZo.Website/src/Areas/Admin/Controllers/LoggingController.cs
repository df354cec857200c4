/*
 * Serves the admin logging pages: a landing view, a view of the fixed audit events used for
 * settings, and a syslog form. The syslog form uses a get-then-post pattern. GET copies the stored
 * configuration into a VMSyslog. POST validates it, saves it through the business layer, posts a
 * success alert and redirects to the landing page.
 */
using System;
using System.Web.Mvc;
using BelriZo.Business;
using System.Collections.Generic;
using BelriZo.Business.Data;
using Kendo.Mvc.UI;
using BelriZo.Localization;
using Pleasant.Web.Mvc;
using Kendo.Mvc.Extensions;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using BelriZo.Website.Filters;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [PermissionAttribute("CA5D859F-6D8C-4AE6-95CC-D13324F1B582")]
    public class LoggingController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public LoggingController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        public ActionResult Index()
        {
            return this.View("Index");
        }

        /// <summary>
        /// This action and both syslog actions carry a second permission beside the one on the
        /// class.
        /// </summary>
        [PermissionAttribute("94B49245-7647-4496-A47B-F76B4729527A")]
        public ActionResult Settings()
        {
            BelriZoDataContext DataContext = CurrentDataContext;
            IList<LogSettingsFixedEvent> settings = _bl.ReadFixedEventsForSettings(DataContext);
            return this.View("Settings", settings);
        }

        [PermissionAttribute("94B49245-7647-4496-A47B-F76B4729527A")]
        [HttpGet]
        public ActionResult SysLog()
        {
            BelriZoDataContext dataContext = CurrentDataContext;
            var config = _bl.ReadSysLogConfiguration(dataContext);
            // The configuration's IsEnabled maps onto the form's Enabled field, and the POST
            // action maps it back.
            var model = new VMSyslog { Host = config.Host, Port = config.Port, Facility = config.Facility, Enabled = config.IsEnabled };
            return View(model);
        }



        [HttpPost]
        [PermissionAttribute("94B49245-7647-4496-A47B-F76B4729527A")]
        [ValidateAntiForgeryToken]
        public ActionResult SysLog(VMSyslog settings)
        {
            // Invalid input redisplays the form with what the user typed, and nothing is saved.
            if (!ModelState.IsValid)
            {
                return View(settings);
            }

            BelriZoDataContext dataContext = CurrentDataContext;
            _bl.UpdateSysLogConfiguration(dataContext, settings.Host, settings.Port, settings.Facility, settings.Enabled);
            AlertMessenger.Success(BelriZo_Website_Resources.UpdatedSysLogConfigSuccess);
            // Redirecting after a successful save keeps a browser refresh from posting the form
            // again. The alert appears on the next page.
            return RedirectToAction("Index");
        }
    }
}
