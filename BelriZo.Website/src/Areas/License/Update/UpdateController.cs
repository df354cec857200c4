/*
 * Handles the licensing Update route, gated by the permission attribute. It refreshes the
 * registration info from the activation and raises an alert if the server is still not registered.
 * In every case it then redirects to the license status page.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Configuration;
using BelriZo.Localization;
using Pleasant.Extensions;
using Pleasant.Web.Mvc;

namespace BelriZo.Website.Areas.License.Update
{
    using Pleasant.Web.Mvc.Attributes;
    using BelriZo.Website.Controllers;

    [Permission("42B47F47-02D3-47B5-B833-DF4CE1F87461")]
    [RouteArea("Licensing")]
    public class UpdateController : BelriZoControllerBase
    {
        [Route("Update")]
        public ActionResult Index()
        {
            PasswordServerActivation.UpdateRegistrationInfo();
            if(!PasswordServerActivation.IsRegistered)
                AlertMessenger.Alert(BelriZo_Website_Resources.LicenseUpdateUnableToUpdateKeyError);

            return RedirectToAction("Status", "License", new { area = "License" });
        }
    }
}
