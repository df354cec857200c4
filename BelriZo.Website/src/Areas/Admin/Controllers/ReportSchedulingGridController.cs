/*
 * Backs an admin grid of scheduled report triggers with Kendo read and delete endpoints. Both
 * actions check the same administer-users permission. Holders see and may delete every trigger;
 * other users are limited to triggers whose CurrentUserId matches their own id. Each trigger is
 * wrapped in a VMReportTrigger built with an absolute web client URL, the business layer and the
 * current data context. Delete uses that view model's ProcessorId to decide ownership before
 * calling the business layer.
 */
using BelriZo.Business;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using MelveTec;
using BeltaTor;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("B261825E-BAFE-4635-AA2F-9A5F14DBB58D")]
    public class ReportSchedulingGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public ReportSchedulingGridController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        /// <summary>
        /// The grid's paging, sorting and filtering come from the Kendo request and are applied to
        /// the in-memory view model list.
        /// </summary>
        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var context = CurrentDataContext;

            using (var scope = new DataScope())
            {
                var hasAdminPermission = context.CurrentUser.HasPermission(new AdministerUsersPermission());
                var scheduledTasks = _bl.GetAllReportTriggers(context);

                if (!hasAdminPermission)
                {
                    scheduledTasks = scheduledTasks.Where(x => x.CurrentUserId == context.CurrentUser.Id).ToList();                    
                }

                // Absolute URL to the Main controller's Index with id WebClient, using the
                // incoming request's scheme, so links inside each view model point at the same
                // host and protocol.
                string webClientMainUrl = Url.Action("Index", "Main", new {id = "WebClient"}, Request.Url.Scheme);
                var vms = scheduledTasks.Select(
                    t => new VMReportTrigger(t, webClientMainUrl, _bl, context));

                // ToDataSourceResult enumerates the lazy Select here, inside the using block, so
                // every VMReportTrigger is built before the scope is disposed.
                return Json(vms.ToDataSourceResult(request));
            }
        }


        [HttpPost]
        public ActionResult Delete([DataSourceRequest] DataSourceRequest request, VMReportTrigger vm)
        {
            // An invalid model skips the permission check and delete, and only the existing model
            // errors are returned.
            if (ModelState.IsValid)
            {
                var context = CurrentDataContext;
                bool canDelete;

                using (var scope = new DataScope())
                {
                    canDelete = context.CurrentUser.HasPermission(new AdministerUsersPermission());

                    if (!canDelete)
                    {
                        string webClientMainUrl = Url.Action("Index", "Main", new {id = "WebClient"}, Request.Url.Scheme);
                        // Ownership is proven by rebuilding view models for the user's own
                        // triggers and matching ProcessorId with static Equals, which also handles
                        // null ids without throwing.
                        canDelete = _bl.GetAllReportTriggers(context)
                            .Where(x => x.CurrentUserId == context.CurrentUser.Id)
                            .Any(t => Equals(new VMReportTrigger(t, webClientMainUrl, _bl, context).ProcessorId, vm.ProcessorId));
                    }
                }

                // The delete call runs after the scope block has closed.
                if (canDelete)
                {
                    _bl.DeleteReportTrigger(context, vm.ProcessorId);
                }
                else
                {
                    // A trigger that exists but belongs to another user gets this same not-found
                    // error, so the response is identical whether or not it exists.
                    ModelState.AddModelError(string.Empty, "The scheduled report could not be found.");
                }
            }

            return Json(ModelState.ToDataSourceResult());
        }
    }
}
