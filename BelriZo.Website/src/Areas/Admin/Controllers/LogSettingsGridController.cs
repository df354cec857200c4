/*
 * Backs a Kendo grid of assignable audit events. Select reads the events for the current data
 * context, and ToDataSourceResult applies the grid's paging, sorting and filtering. Update
 * switches one event's enabled flag through the business layer and returns either the posted row
 * or the errors in the grid's result format.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("94B49245-7647-4496-A47B-F76B4729527A")]
    public class LogSettingsGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public LogSettingsGridController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;
            var auditEvents = _bl.ReadAssignableEventsForSettings(dataContext);
            return Json(auditEvents.ToDataSourceResult(request));
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Update([DataSourceRequest] DataSourceRequest request, LogSettingsAssignableEvent vm)
        {
            // When binding fails, the errors go back in DataSourceResult form so the grid can show
            // them, and the business layer is not called.
            if (!ModelState.IsValid)
            {
                return Json(ModelState.ToDataSourceResult());
            }

            var dataContext = CurrentDataContext;
            try
            {
                _bl.UpdateAssignableEventForSettings(dataContext, vm.Id, vm.Enabled);
            }
            catch (BLFaultException e)
            {
                // A business fault becomes a model-level error with an empty key, shown to the
                // user instead of raising an exception.
                ModelState.AddModelError("", e.Message);
                return Json(ModelState.ToDataSourceResult());
            }

            // The posted row is returned as an array because the grid expects the saved items
            // back.
            return Json(new[] { vm });
        }
    }
}
