/*
 * Serves the JSON endpoints of the admin grid for client configuration records. Select reads every
 * record as a view model, and Update and Delete change one record at a time through the business
 * layer. Each action takes its data context from the base controller. Business-layer faults are
 * caught and added to the model state, so they reach the grid inside the normal JSON reply instead
 * of as a failed request.
 */
namespace BelriZo.Website.Areas.Admin.Controllers
{
    using System.Linq;
    using System.Web.Mvc;
    using Areas.Admin.Models;
    using Business;
    using Website.Controllers;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Pleasant.Web.Mvc.Attributes;

    [Permission("CDA531DA-6375-429B-9897-8F0001508585")]
    public class ClientConfigGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public ClientConfigGridController(IBelriZoBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
        {
            _bl = bl;
            _contextProvider = contextProvider;
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;
            // Every record is read and wrapped as VMClientConfig first, and then
            // ToDataSourceResult applies the paging, sorting and filtering that the grid asked
            // for.
            var result = _bl.ReadClientConfigs(dataContext).Select(cc => new VMClientConfig(cc)).ToDataSourceResult(request);
            return Json(result);
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Update([DataSourceRequest] DataSourceRequest request, VMClientConfig vm)
        {
            // If binding or validation failed, the business layer is never called, and the
            // existing ModelState errors are returned as they are.
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                var model = vm.ToBusinessObject();

                try
                {
                    _bl.UpdateClientConfig(dataContext, model);
                }
                catch (BLFaultException ex)
                {
                    // The empty key records the fault as a model-level error instead of tying it
                    // to one field.
                    ModelState.AddModelError("", ex.Message);
                }
            }

            // The submitted row goes back unchanged together with ModelState, so an error appears
            // against the row the user edited.
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Delete([DataSourceRequest] DataSourceRequest request, VMClientConfig vm)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                try
                {
                    _bl.DeleteClientConfig(dataContext, vm.Id);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("",ex.Message);
                }
            }

            // No rows are returned, only the model state, so the grid learns only whether the
            // delete produced errors.
            return Json(ModelState.ToDataSourceResult());
        }
    }
}
