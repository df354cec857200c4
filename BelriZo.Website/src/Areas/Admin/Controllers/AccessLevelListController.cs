/*
 * Serves the admin access-level list page and lets an administrator acknowledge the offline-access
 * notice. Both actions read the same settings record through the settings layer. Acknowledging
 * writes that record back and returns to the list page.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.Security;
using Pleasant.Extensions;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using BelriZo.Website.Areas.Admin.Models;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// This class-level permission applies to both actions.
    /// </summary>
    [PermissionAttribute("45CCE270-4E1D-4961-A1BD-1E3A62F2B53B")]
    public class AccessLevelListController : BelriZoControllerBase
    {
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private readonly ISecurityBusinessLayer _securityBusinessLayer;
        public AccessLevelListController(ISettingsBusinessLayer settingsBusinessLayer, ISecurityBusinessLayer securityBusinessLayer)
        {
            _settingsBusinessLayer = settingsBusinessLayer;
            _securityBusinessLayer = securityBusinessLayer;
        }
        public ActionResult Index()
        {
            // The view receives an empty list. The two ViewBag flags tell it whether offline
            // access is allowed and whether its notice was already acknowledged.
            var model = new List<VMPermissionSet_GridEntry>();
            ViewBag.OfflineEnabled = _securityBusinessLayer.OfflineAccessAllowed();
            ViewBag.OfflineModeAcked = _settingsBusinessLayer.ReadUserSettingsNoUser(CurrentDataContext).AckOfflineAccess;

            return View(model);
        }
        public RedirectToRouteResult AckOfflineMode()
        {
            // The whole settings record is read and written back, so only the acknowledgement flag
            // changes and other settings keep their stored values.
            var userSettings = _settingsBusinessLayer.ReadUserSettingsNoUser(CurrentDataContext);
            userSettings.AckOfflineAccess = true;
            _settingsBusinessLayer.UpdateUserSettingsNoUser(CurrentDataContext, userSettings);
            // Redirecting instead of rendering lets the list page re-read the flag that is now
            // set.
            return RedirectToAction("Index");
        }
    }

}
